/*
 * Missile pool singleton: Awake fills two lists with count hidden missiles each under itself, and
 * each getter returns the first inactive missile of its list or null. The static create makes any
 * hidden pooled component and also serves bulletpool.
 */
using System.Collections.Generic;
using UnityEngine;

public class missilepool : MonoBehaviour
{
	public static missilepool instance;
	
	public int count=10;
	
	//制导导弹
	public List<missilemove> missiles;
	//多弹头导弹
	public List<missilemove> missiles_duo;
	
	void Awake()
	{
		instance=this;
		for(int i=0;i<count;i++)
		{
			missiles.Add(create<missilemove>("missile",transform));
			missiles_duo.Add(create<missilemove>("missile_duo",transform));
		}
	}
	
	//在pool下生成一个隐藏的物体
	public static T create<T>(string name,Transform pool) where T:Component,new()
	{
		T obj=new GameObject(name).AddComponent<T>();
		obj.transform.parent=pool;
		obj.gameObject.SetActiveRecursively(false);
		return obj;
	}
	
	public missilemove GetMissile()
	{
		return missiles.Find(missile=>!missile.gameObject.active);
	}
	
	public missilemove GetMissileduo()
	{
		return missiles_duo.Find(missile=>!missile.gameObject.active);
	}
}
