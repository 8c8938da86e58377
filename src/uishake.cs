/*
 * Records its rest position in Awake; while isshake is set, each Update jitters it up to
 * shakerange in x and y, and stopshake restores it.
 */
using UnityEngine;

public class uishake : MonoBehaviour
{
	public bool isshake;
	
	public float shakerange=5;
	
	private Vector3 restpos;
	
	void Awake()
	{
		restpos=transform.localPosition;
	}
	
	void Update()
	{
		if(isshake)
		{
			transform.localPosition=restpos+new Vector3(Random.Range(-shakerange,shakerange),Random.Range(-shakerange,shakerange),0);
		}
	}
	
	public void startshake()
	{
		isshake=true;
	}
	
	public void stopshake()
	{
		isshake=false;
		transform.localPosition=restpos;
	}
}
