/*
 * Integer grid coordinate that converts to Unity vectors by multiplying each component by a scale,
 * e.g. (2,3) at 0.5 gives (1,1.5).
 */
using UnityEngine;

public struct DORVEZAPoint
{
	public int x;
	public int y;

	public DORVEZAPoint( int x, int y )
	{
		this.x = x;
		this.y = y;
	}

	public Vector2 ToVector2( float scale = 1.0f )
	{
		return new Vector2( x * scale, y * scale );
	}

	public Vector3 ToVector3( float scale = 1.0f )
	{
		return new Vector3( x * scale, y * scale, 0.0f );
	}

	public override string ToString ()
	{
		return string.Format( "({0},{1})", x, y );
	}
}
