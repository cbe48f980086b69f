/*
 * Grades a platform jump as normal, perfect or near miss.
 */
using UnityEngine;

public enum KAPlatformJump {
	Normal,
	Perfect,
	NearMiss
}
