/*
 * Registers itself as instance in Awake; enable_reliveui shows the revive panel and its children.
 */
using UnityEngine;

public class GameUIController : MonoBehaviour
{
	public static GameUIController instance;
	
	//复活界面
	public GameObject reliveui;
	
	void Awake()
	{
		instance=this;
	}
	
	public void enable_reliveui()
	{
		reliveui.SetActiveRecursively(true);
	}
}
