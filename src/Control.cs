using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the on-screen controls. Each frame Update works out where the mouse and the touches
/// stand against ControlRect, which is in GUI space (y down from the top).
/// </summary>
public class Control : MonoBehaviour
{
	public enum MouseState
	{
		Out,
		Hover,
		Down,
		Stay,
		Up
	}

	public Rect ControlRect;
	public MouseState mouseState;
	// touches on ControlRect in this frame
	protected List<Touch> touches = new List<Touch> ();
	private bool wasPressed;

	public bool hasTouches
	{
		get { return touches.Count > 0; }
	}

	public Touch GetTouch (int i)
	{
		return touches[i];
	}

	// The engine gives points with y up, so y is flipped with Screen.height.
	bool OnRect (float x, float y)
	{
		return ControlRect.Contains (new Vector2 (x, Screen.height - y));
	}

	protected virtual void Start ()
	{
	}

	protected virtual void Update ()
	{
		bool over = OnRect (Input.mousePosition.x, Input.mousePosition.y);
		bool pressed = Input.GetMouseButton (0);
		bool held = mouseState == MouseState.Down || mouseState == MouseState.Stay;

		// A press counts only when it starts on the rect, and then holds until it is let go.
		if (pressed && held)
			mouseState = MouseState.Stay;
		else if (pressed && !wasPressed && over)
			mouseState = MouseState.Down;
		else if (!pressed && held)
			mouseState = MouseState.Up;
		else
			mouseState = over ? MouseState.Hover : MouseState.Out;
		wasPressed = pressed;

		touches.Clear ();
		foreach (Touch t in Input.touches)
			if (OnRect (t.position.x, t.position.y))
				touches.Add (t);
	}
}
