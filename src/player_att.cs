/// <summary>
/// The current player's weapon and health stats, each created with defaults.
/// </summary>
public class player_att
{
	public player_weapon curweapon=new player_weapon();
	public heal_att curheal=new heal_att();
}
