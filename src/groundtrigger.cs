/*
 * Static flag the host raises while the ground input is held.
 */
using UnityEngine;

public class groundtrigger : MonoBehaviour
{
	//飞机在地面上
	public static bool triggered;
}
