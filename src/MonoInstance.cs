/*
 * The static instance holds the last T to Awake; overrides must call base.Awake.
 */
using UnityEngine;

public class MonoInstance<T> : MonoBehaviour where T:MonoInstance<T>
{
	public static T instance;
	
	protected virtual void Awake()
	{
		instance=(T)this;
	}
}
