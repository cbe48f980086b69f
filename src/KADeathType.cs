/*
 * Lists two death causes: hitting lava or hitting a platform.
 */
using UnityEngine;

public enum KADeathType {
	HitLava,
	HitPlatform
}
