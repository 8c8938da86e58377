/*
 * Weapon icon state; initinfo resets remaining multi-warhead missiles and zeroes five shot
 * counters.
 */
using UnityEngine;

public class weaponicon : MonoBehaviour
{
	//剩余的多弹头导弹
	public int cur_missile;
	
	//发射数：1机炮，2多弹头导弹，3制导导弹，4幽灵弹
	public int[] shotnum=new int[5];
	
	public void initinfo(player_weapon curweapon)
	{
		cur_missile=curweapon.missile_duo_num;
		shotnum=new int[5];
	}
}
