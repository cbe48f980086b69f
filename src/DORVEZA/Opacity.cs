/*
 * Declares an opaque or transparent opacity setting in the DORVEZA namespace.
 */
using UnityEngine;

namespace DORVEZA
{
	public enum Opacity
	{
		Opaque,
		Transparent
	}
}
