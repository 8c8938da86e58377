/*
 * Remembers its starting local pose in Awake, jitters that position each LateUpdate while isdied
 * is set, pulls back on diedmove calls, and restores the pose and clears isdied on reset.
 */
using UnityEngine;

public class CamMove : MonoBehaviour
{
	public bool isdied;
	
	public float shakerange=0.5f;
	
	public float backspeed=20;
	
	private Vector3 startpos;
	private Quaternion startrot;
	
	void Awake()
	{
		startpos=transform.localPosition;
		startrot=transform.localRotation;
	}
	
	//死亡时相机抖动
	void LateUpdate()
	{
		if(isdied)
		{
			transform.localPosition=startpos+new Vector3(Random.Range(-shakerange,shakerange),Random.Range(-shakerange,shakerange),0);
		}
	}
	
	//撞毁后相机后拉
	public void diedmove()
	{
		transform.Translate(0,0,-backspeed*Time.deltaTime);
	}
	
	public void reset()
	{
		isdied=false;
		transform.localPosition=startpos;
		transform.localRotation=startrot;
	}
}
