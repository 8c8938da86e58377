/*
 * Shows a pooled effect by reactivating its object and all children.
 */
using UnityEngine;

public class Effectobj : MonoBehaviour
{
	public void showeffect()
	{
		gameObject.SetActiveRecursively(true);
	}
}
