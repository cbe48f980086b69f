/// <summary>
/// Numbers tutorial stages from one, so the default value zero matches no stage.
/// </summary>
public enum KATutorialStage {
	PlatformControl = 1,
	ShapeMatch = 2,
	FireAvoid = 3,
	CoinCollect = 4,
	Invalid = 5,
}
