using UnityEngine;

/// <summary>
/// Flies at movespeed toward targetAI when it has one, else forward, and hides itself, back in the
/// pool, after lifetime. targetTra and ishaveaim are an enemy missile's lock on the player.
/// </summary>
public class missilemove : MonoBehaviour
{
	public AIController targetAI;
	public bool isplayerbullet;
	public float movespeed;
	public float lifetime=8;
	
	public Transform targetTra;
	public bool ishaveaim;
	
	public int hurtdamage;
	public int penetrationVal;
	public int parentindex;
	public float startspeed;
	
	private float flytime;
	
	public void shot(int hurt,int pen,int parent,float speed)
	{
		hurtdamage=hurt;
		penetrationVal=pen;
		parentindex=parent;
		startspeed=speed;
		flytime=0;
		gameObject.SetActiveRecursively(true);
	}
	
	void Update()
	{
		if(targetAI!=null)
		{
			transform.position+=(targetAI.m_transform.position-transform.position).normalized*movespeed*Time.deltaTime;
		}
		else
		{
			transform.Translate(0,0,movespeed*Time.deltaTime);
		}
		flytime+=Time.deltaTime;
		if(flytime>lifetime)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
