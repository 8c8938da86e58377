/*
 * Builds count hidden bullets under itself on Awake and hands out the first inactive one, or null
 * when all are flying.
 */
using System.Collections.Generic;
using UnityEngine;

public class bulletpool : MonoBehaviour
{
	public static bulletpool instance;
	
	public int count=60;
	
	public List<bulletmove> bullets;
	
	void Awake()
	{
		instance=this;
		for(int i=0;i<count;i++)
		{
			bullets.Add(missilepool.create<bulletmove>("bullet",transform));
		}
	}
	
	//取出一个隐藏的子弹，都在用时返回null
	public bulletmove GetplayerBullet()
	{
		return bullets.Find(bullet=>!bullet.gameObject.active);
	}
}
