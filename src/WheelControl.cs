/*
 * Draws a steering wheel in the lower right corner of the screen and turns it with mouse or touch
 * drags. Update passes the drag position and movement to UpdateWheel, which changes Angle
 * depending on the side of the centre. When released, the wheel eases back toward 0. OnGUI draws
 * the texture rotated by Angle, and nothing updates or draws while Time.timeScale is 0.
 */
using UnityEngine;


public class WheelControl : Control
{
    // Wheel Controll
    public float maxAngle;
    public float wheelSize;
    public float BottomPadding = 0;

    // Wheel vars
    private float angle;
    public Texture wheelTexture;
	public bool show = true;

    /// <summary>
    /// Every change passes through the clamp: with maxAngle 90, setting 120 stores 90 and setting
    /// -150 stores -90.
    /// </summary>
    public float Angle
    {
        get { return angle; }
        set { angle = Mathf.Clamp(value, -maxAngle, maxAngle); }
    }

	protected override void Start ()
	{
		base.Start ();

		float width = 0, height = 0;
		// The wheel is a square sized from the screen height, so it keeps its shape at any aspect
		// ratio. Example: 1920x1080 with wheelSize 0.3 and BottomPadding 0.05 gives side 324 at x
		// 1596, y 702.
		width = Screen.height  * wheelSize;
		height = Screen.height * wheelSize ;

		width = Screen.width - width;
		height = Screen.height - height - Screen.height * BottomPadding;

		ControlRect = new Rect(width, height, Screen.height * wheelSize , Screen.height * wheelSize);
    }
	
	// Update is called once per frame
	protected override void Update () 
    {
        // Base Clsss Updating
        if (Time.timeScale > 0)
        {
            base.Update();

            Vector2 currentPoint = Vector2.zero;
            Vector2 Delta = Vector2.zero;
            if (mouseState == MouseState.Stay)
            {
                // Input.mousePosition counts y upward from the bottom; flipping it matches GUI
                // coordinates, which ControlRect uses.
                currentPoint = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                Delta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
                // Mouse axis values are multiplied by 5, while touch deltas below are used as
                // given.
                Delta *= 5;

                UpdateWheel(currentPoint, Delta);
            }
            else if (hasTouches)
            {
                // Only the first touch steers, and it is read only when the mouse is not held on
                // the control.
                Touch t = GetTouch(0);
                currentPoint = new Vector2(t.position.x, Screen.height - t.position.y);
                Delta = new Vector2(t.deltaPosition.x, t.deltaPosition.y);

                UpdateWheel(currentPoint, Delta);
            }
            else
            {
                // With no drag the wheel returns toward 0. From 30 degrees with smoothDeltaTime
                // 0.02, one frame gives 30 + (0 - 30) * 0.06 = 28.2.
                Angle = Mathf.Lerp(Angle, 0, Time.smoothDeltaTime * 3);
            }
        }
    }

    /// <summary>
    /// The signs depend on the pointer's side of the centre, so a circular drag turns the wheel one
    /// way. Below the centre a rightward move lowers Angle, and on the right half an upward move
    /// lowers it too. position is in GUI space, but delta keeps screen-space y, where up is
    /// positive.
    /// </summary>
    void UpdateWheel(Vector2 position, Vector2 delta)
    {
        if (position.y > ControlRect.center.y)
        {
            Angle -= delta.x;
        }
        else
        {
            Angle += delta.x;
        }

        if (position.x < ControlRect.center.x)
        {
            Angle += delta.y;
        }
        else
        {
            Angle -= delta.y;
        }
    }

    // Drawing
    void OnGUI ()
    {
		if (Time.timeScale > 0) 
		{
	        // Saves GUI.matrix and restores it after drawing, so the rotation does not carry over
	        // to later GUI calls.
	        Matrix4x4 matrix = GUI.matrix;


	        GUIUtility.RotateAroundPivot(Angle, ControlRect.center);
	        GUI.DrawTexture(ControlRect, wheelTexture, ScaleMode.StretchToFill);


	        GUI.matrix = matrix;
		}
    }
}
