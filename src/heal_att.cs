/// <summary>
/// Default maximum health and armour, copied into HealthController by set_heal.
/// </summary>
[System.Serializable]
public class heal_att
{
	public int maxhp=1000;
	public int armor=30;
}
