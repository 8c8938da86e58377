using UnityEngine;

/// <summary>
/// Lead aim: with k the bullet's speed over the plane's, the distance r ahead of the plane where the
/// bullet meets it solves (1-k^2)r^2 - 2*dis*cos(angle)*r + dis^2 = 0.
/// </summary>
public static class MyMath
{
	public static float GetPom(float a,float b)
	{
		return 1-Mathf.Pow(a,b);
	}
	
	public static float GetRad(float dis,float angle)
	{
		return -2*dis*Mathf.Cos(angle*Mathf.Deg2Rad);
	}
	
	public static float GetDelta(float a,float b,float c)
	{
		return b*b-4*a*c;
	}
	
	//两个根中较大的一个
	public static float GetSqrtOfMath(float a,float b,float d)
	{
		float r1=(-b+Mathf.Sqrt(d))/(2*a);
		float r2=(-b-Mathf.Sqrt(d))/(2*a);
		return r1>r2?r1:r2;
	}
}
