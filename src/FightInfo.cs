/// <summary>
/// Kill counts by target kind and a death count, starting at zero.
/// </summary>
[System.Serializable]
public class FightInfo
{
	public int killnum_plane;
	public int killnum_ship;
	public int killnum_build;
	public int diednum;
}
