/*
 * Once initinfo supplies the player's body, each LateUpdate places the mark at world x and z times
 * mapscale and turns it opposite the body's yaw.
 */
using UnityEngine;

public class minimapcontroller : MonoBehaviour
{
	public static minimapcontroller instance;
	
	//小地图上的玩家标记
	public Transform playermark;
	
	public float mapscale=0.01f;
	
	public Transform player_body;
	
	void Awake()
	{
		instance=this;
	}
	
	public void initinfo(Transform body)
	{
		player_body=body;
	}
	
	void LateUpdate()
	{
		if(player_body==null)
		{
			return;
		}
		playermark.localPosition=new Vector3(player_body.position.x*mapscale,player_body.position.z*mapscale,0);
		playermark.localRotation=Quaternion.Euler(0,0,-player_body.eulerAngles.y);
	}
}
