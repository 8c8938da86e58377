/// <summary>
/// Static game settings and their defaults; the host's set command changes them by name, and build
/// never resets them.
/// </summary>
public static class GlobalInf
{
	public static player_att CurPlayerAtt=new player_att();
	public static bool gamefirst=true;
	public static bool gameover;
	public static GameMode gamemode=GameMode.single;
	public static bool ishavespeedsmoke=true;
	public static QualityType CurrentQuality=QualityType.high;
	public static CtrlType PlaneCtrlType=CtrlType.joystick;
}
