/// <summary>
/// Names each sound cue. Values follow declaration order, so inserting an entry shifts the number
/// of every later cue.
/// </summary>
public enum KASoundEvent {
	Monster_Jump_Near_Miss,
	Platform_Lose_Piece,
	Platform_Enter,
	Game_Paused,
	Game_Unpaused,
	Death,
	HeartGem,
	Bounce,
	Bounce_Perfect,
	Bounce_God,
	Coin,
	Coin_Burn,
	Lose_GodMode,
	Lose_Platform,
	Platform_Turn,
	Platform_LightUp_Blue,
	Platform_LightUp_Green,
	Platform_LightUp_Yellow,
	Platform_LightUp_Red,
	Platform_LockInCentre,
	Platform_Stop,
	MaskCollect,
	Fireball,
	Menu_Button,
	Menu_Eruption,
	CoinRushAndMoon,
	CoinRushCollect
};
