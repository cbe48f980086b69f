/*
 * Declares shared enums for game state, brush style, match type and monster emotion, plus small
 * value structs for size, rectangle, point, and swipe and tap input tracking. It also declares a
 * single transition style and two delegates that pass an DORVEZAScreen to screen callbacks and
 * loaded handlers.
 */
using UnityEngine;
using DORVEZA;

public enum CHGameState
{
	MainMenu,
	Game,
	EndScreen
}

public enum CHLiquidBrushStyle
{
	Point,
	Rectangle,
	Circle
}

public enum CHMatchType
{
	Yellow,
	Red,
	Green,
	Blue,
	Fire,
	/// <summary>
	/// Shape names reuse the colour values, so Triangle equals Yellow (0) and Hexagon equals Blue
	/// (3); Fire (4) has no shape alias.
	/// </summary>
	Triangle=0,
	Square=1,
	Circle=2,
	Hexagon=3
}

public enum CHMonsterEmotion
{
	Default,
	Dead
}

public struct DORVEZASize
{
	public int x;

	public int y;
}

public struct DORVEZARect
{
	public DORVEZAPoint origin;

	public DORVEZASize size;
}

public struct DORVEZASwipeData
{
	public float startTime;

	public float swipeTime;

	public float swipeDistance;

	public bool couldBeSwipeHorizontal;

	public bool couldBeSwipeVertical;

	public Vector2 startPosition;

	public Vector2 currentPosition;
}

public struct DORVEZATapData
{
	public float startTime;

	public float swipeTime;

	public float swipeDistance;

	public int tapCount;

	public bool couldBeTap;

	public Vector2 startPosition;

	public Vector2 currentPosition;
}

public struct GLTUPoint
{
	public uint x;

	public uint y;
}

public enum DORVEZATransitionStyle
{
	SlideBottomToTop
}

public delegate void GLTUIScreenCallback(DORVEZAScreen screen);

public delegate void GLTUIScreenLoaded(DORVEZAScreen screen);
