/*
 * UI singleton driving HUD parts that must be assigned before use: health bar width as the HP
 * fraction, shake on bullet hits, aim mark placement, shot counts and the lock warning.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
	public static UIController instance;
	
	public weaponicon weaponUIcon;
	
	public uishake shakeui;
	
	//血条，x缩放是血量比例
	public Transform hpbar;
	
	public Transform playeraim;
	
	//导弹锁定警告
	public GameObject aimwarning;
	
	void Awake()
	{
		instance=this;
	}
	
	public void change_playerHP(int cur,int max,bool isbullet)
	{
		// Example: 300 of 1000 HP gives an x scale of 0.3.
		hpbar.localScale=new Vector3((float)cur/max,1,1);
		if(isbullet)
		{
			shakeui.startshake();
		}
	}
	
	public void SetPlayerAim(Vector3 screenpos,bool show)
	{
		playeraim.localPosition=screenpos;
		playeraim.gameObject.SetActiveRecursively(show);
	}
	
	public void showbulletnum(int type)
	{
		weaponUIcon.shotnum[type]++;
		if(type==2)
		{
			weaponUIcon.cur_missile--;
		}
	}
	
	public void planeisaim(bool on)
	{
		aimwarning.SetActiveRecursively(on);
	}
}
