/// <summary>
/// Pairs a plane index with that plane's FightInfo record.
/// </summary>
public class planefightinfo
{
	public int planeindex;
	public FightInfo selfinfo;
}
