using UnityEngine;

public class HealthController : MonoBehaviour
{
	public int MaxHP;
	public int CurrentHP;
	public int ArmorVal;
	public float lowhp_rate=0.3f;
	
	public void set_heal(heal_att heal)
	{
		MaxHP=heal.maxhp;
		ArmorVal=heal.armor;
		resetheal();
	}
	
	public void resetheal()
	{
		CurrentHP=MaxHP;
	}
	
	/// <summary>
	/// Penetration below the armour lets through only pene/ArmorVal of the hit. True only for the
	/// hit that brings HP to 0.
	/// </summary>
	public bool getDamage(int hurt,int pene)
	{
		if(CurrentHP<=0)
		{
			return false;
		}
		if(pene<ArmorVal)
		{
			hurt=hurt*pene/ArmorVal;
		}
		CurrentHP=System.Math.Max(CurrentHP-hurt,0);
		return CurrentHP==0;
	}
	
	public bool check_lowhp()
	{
		return CurrentHP<=MaxHP*lowhp_rate;
	}
}
