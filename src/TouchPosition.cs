/*
 * Nine screen anchor positions, numbered implicitly 0 to 8.
 */
using UnityEngine;

public enum TouchPosition
{
	Top,
	Middle,
	Bottom,
	TopLeft,
	TopRight,
	MiddleLeft,
	MiddleRight,
	BottomLeft,
	BottomRight
}
