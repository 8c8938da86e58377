using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Idle effects of each EFFECTTYPE, hidden under the pool. There is no art: each is a blank
/// placeholder object.
/// </summary>
public class EffectPool : MonoBehaviour
{
	public static EffectPool instance;
	
	public int count=3;
	
	private List<Effectobj>[] idlelist;
	
	void Awake()
	{
		instance=this;
		idlelist=new List<Effectobj>[3];
		for(int i=0;i<idlelist.Length;i++)
		{
			idlelist[i]=new List<Effectobj>();
			for(int j=0;j<count;j++)
			{
				Effectobj obj=new GameObject(((EFFECTTYPE)i).ToString()).AddComponent<Effectobj>();
				RecycleEffect((EFFECTTYPE)i,obj);
			}
		}
	}
	
	//取出一个隐藏的特效，没有了返回null
	public Effectobj GetEffectObj(EFFECTTYPE type)
	{
		List<Effectobj> list=idlelist[(int)type];
		if(list.Count==0)
		{
			return null;
		}
		Effectobj obj=list[list.Count-1];
		list.RemoveAt(list.Count-1);
		return obj;
	}
	
	public void RecycleEffect(EFFECTTYPE type,Effectobj obj)
	{
		obj.gameObject.SetActiveRecursively(false);
		obj.transform.parent=transform;
		idlelist[(int)type].Add(obj);
	}
}
