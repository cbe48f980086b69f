/*
 * Declares a settable Enabled flag for objects that can be switched on or off.
 */
using UnityEngine;

public interface IBehaviour
{
	bool Enabled
	{
		get;
		set;
	}
}
