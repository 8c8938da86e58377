/// <summary>
/// Shared enums; AudioType and EFFECTTYPE values index arrays in declaration order, so adding or
/// moving members shifts those slots.
/// </summary>
public enum GameMode
{
	single
}

public enum AI_TYPE
{
	aiplane,
	aiship,
	building,
	aibunker,
	aihgtw,
	aiboss,
	smallbuild
}

public enum EFFECTTYPE
{
	lowhpsmoke,
	diedexplosion,
	youdaodan
}

public enum AudioType
{
	Gun,
	Missile,
	BulletHit,
	MissileHit,
	playerExplosion
}

//画质，大于101的画质才缩放尾焰
public enum QualityType
{
	low=100,
	middle=101,
	high=102
}

//0是屏幕摇杆，1是重力感应
public enum CtrlType
{
	joystick,
	gravity
}
