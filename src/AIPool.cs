using System.Collections.Generic;
using UnityEngine;

public class AIPool : MonoBehaviour
{
	public static AIPool instance;
	
	//场景里的敌人
	public List<AIController> ailist;
	
	public float fightdistance;
	
	public Transform player_body;
	
	void Awake()
	{
		instance=this;
	}
	
	public void initinfo(float distance,Transform body)
	{
		fightdistance=distance;
		player_body=body;
	}
	
	/// <summary>
	/// The player's targets are the AIs in front of the body within fightdistance; curAI and
	/// missileCurAi are the nearest of them.
	/// </summary>
	void Update()
	{
		plane_smothfollow player=plane_smothfollow.instance;
		if(player==null||player_body==null)
		{
			return;
		}
		player.curAIList.Clear();
		player.curAI=null;
		float mindistance=fightdistance;
		foreach(AIController ai in ailist)
		{
			Vector3 localpos=player_body.InverseTransformPoint(ai.m_transform.position);
			if(localpos.z>0&&localpos.magnitude<=fightdistance)
			{
				player.curAIList.Add(ai);
				if(localpos.magnitude<=mindistance)
				{
					mindistance=localpos.magnitude;
					player.curAI=ai;
				}
			}
		}
		player.missileCurAi=player.curAI;
	}
	
	/// <summary>
	/// killer -1 is the player, killer >= 0 is ailist[killer], and -2, a crash, credits nobody.
	/// died >= 0 counts a death for ailist[died].
	/// </summary>
	public void check_fightinfo(AI_TYPE diedtype,int killer,int died)
	{
		if(killer==-1)
		{
			plane_smothfollow.instance.change_fightinfo(diedtype);
		}
		else if(killer>=0)
		{
			FightInfo info=ailist[killer].fightinfo;
			if(diedtype==AI_TYPE.aiplane)
			{
				info.killnum_plane++;
			}
			else if(diedtype==AI_TYPE.aiship)
			{
				info.killnum_ship++;
			}
			else
			{
				info.killnum_build++;
			}
		}
		if(died>=0)
		{
			ailist[died].fightinfo.diednum++;
		}
	}
}
