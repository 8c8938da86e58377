/*
 * Enemy marker caching its transform in Awake, with its kill tally.
 */
using UnityEngine;

public class AIController : MonoBehaviour
{
	public Transform m_transform;
	
	//这个AI的击杀统计
	public FightInfo fightinfo;
	
	void Awake()
	{
		m_transform=transform;
	}
}
