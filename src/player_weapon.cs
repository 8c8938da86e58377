/// <summary>
/// Damage and penetration for each weapon, and the starting multi-warhead missile count.
/// </summary>
[System.Serializable]
public class player_weapon
{
	public int machgun=40;
	public int machgun_pen=20;
	public int missile=620;
	public int missile_pen=20;
	public int missile_duo=300;
	public int missile_duo_pen=20;
	//多弹头导弹的数量
	public int missile_duo_num=8;
}
