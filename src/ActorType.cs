/// <summary>
/// Names the kinds of actor, with None as the default zero value.
/// </summary>
public enum ActorType {
	None,
	Walker,
	WalkerMSL,
	Flyer,
	WallMSL,
	SiloMSL,
	WallGunLeft,
	WallGunRight,
	Boss
}
