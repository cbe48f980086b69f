/*
 * Lists segue styles in the DORVEZA namespace: the default style or a fade.
 */
using UnityEngine;

namespace DORVEZA
{
	public enum SegueStyle
	{
		Default,
		Fade
	}
}
