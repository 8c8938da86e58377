/*
 * Static stick and tilt axes, written by the host each run.
 */
using UnityEngine;

public class Joystick : MonoBehaviour
{
	//屏幕摇杆
	public static Vector2 joystickAxis;
	//重力感应
	public static Vector2 gravityAxis;
}
