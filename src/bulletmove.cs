using UnityEngine;

/// <summary>
/// Flies forward at movespeed while shown and hides itself, back in the pool, after lifetime. The
/// enemies it would hit are not part of this project.
/// </summary>
public class bulletmove : MonoBehaviour
{
	public AIController targetAI;
	public bool isplayerbullet;
	public float movespeed;
	public float lifetime=1;
	
	public int hurtdamage;
	public int penetrationVal;
	public int parentindex;
	
	private float flytime;
	
	public void shot(int hurt,int pen,int parent)
	{
		hurtdamage=hurt;
		penetrationVal=pen;
		parentindex=parent;
		flytime=0;
		gameObject.SetActiveRecursively(true);
	}
	
	void Update()
	{
		transform.Translate(0,0,movespeed*Time.deltaTime);
		flytime+=Time.deltaTime;
		if(flytime>lifetime)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
