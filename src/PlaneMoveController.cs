using UnityEngine;

/// <summary>
/// Flies forward at speed; plane_smothfollow follows its transform and bodypoint.
/// </summary>
public class PlaneMoveController : MonoBehaviour
{
	public static PlaneMoveController instance;
	
	public Transform bodypoint;
	
	public float speed;
	
	private Vector3 startpos;
	private Quaternion startrot;
	
	void Awake()
	{
		instance=this;
		startpos=transform.position;
		startrot=transform.rotation;
	}
	
	void Update()
	{
		transform.Translate(0,0,speed*Time.deltaTime);
	}
	
	//复活时回到起点
	public void reset_pos()
	{
		transform.position=startpos;
		transform.rotation=startrot;
	}
}
