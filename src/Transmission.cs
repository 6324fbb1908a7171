/*
 * Draws a two-texture toggle button and flips moveUp when a press is held after enough frames of
 * release. Update reads the base Control's mouse state, or calls CheckTouches when the mouse is
 * out or hovering, to set buttonState. A frame counter then gates the flip, and OnGUI picks the
 * texture from moveUp. Nothing updates or draws while Time.timeScale is 0.
 */
using UnityEngine;

public class Transmission : Control
{
	/// <summary>
	/// Down and Up come from the mouse state or from touches; Stay is the held state that can flip
	/// moveUp.
	/// </summary>
	public enum ButtonState
	{
		Normal,
		Down,
		Stay,
		Up
	}

	// button States
	public Texture2D buttonTexture1;
	public Texture2D buttonTexture2;
	public bool show = true;
	public bool enableMultiTouch = false;
	/// <summary>
	/// Chooses the texture that OnGUI draws; Start sets it to true.
	/// </summary>
	public bool moveUp;

	/// <summary>
	/// ButtonSize, OffSet and BottomPadding are fractions of Screen.height, even for horizontal
	/// placement.
	/// </summary>
	public float ButtonSize;
	public float OffSet;
	public float BottomPadding = 0;

	private int framesOutOfStay;
	private bool HovOff;
	public ButtonState buttonState;

	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();

		// The button is ButtonSize of the screen height wide and twice that tall, with its right
		// edge at OffSet of the height from the left. Example: height 1000, ButtonSize 0.1, OffSet
		// 0.5 and BottomPadding 0.05 give a 100 by 200 rect at x 400, y 750.
		float width = 0, height = 0;
		width = Screen.height * ButtonSize;
		height = Screen.height * ButtonSize * 2.0f;

		width = Screen.height * OffSet - width;
		height = Screen.height - height - Screen.height * BottomPadding;

		ControlRect = new Rect(width, height, Screen.height * ButtonSize , Screen.height* ButtonSize * 2.0f);
		moveUp = true;
		// Starting at 0 means more than five frames outside Stay must pass before the first hold
		// can flip moveUp.
		framesOutOfStay =0;
    }
	
	// Update is called once per frame
	protected override void Update () 
    {
		// Base Clsss Updating
		if (Time.timeScale > 0)
		{
            base.Update();

			// When the pointer is not pressing the control, touches decide the state instead.
			switch (mouseState)
			{
			case Control.MouseState.Out:
                CheckTouches();
				break;
			case Control.MouseState.Hover:
                CheckTouches();
				break;
			case MouseState.Down:
				buttonState = ButtonState.Down;				
				break;
			case MouseState.Up:
				buttonState = ButtonState.Up;				
				break;
			case MouseState.Stay:
				buttonState = ButtonState.Stay;
				break;
			}

			// framesOutOfStay counts frames spent outside Stay. A held press flips moveUp once, and then
			// more than five frames outside Stay are needed before it can flip again.
			if(buttonState == ButtonState.Stay)
			{
				if(framesOutOfStay > 5)
				{
					framesOutOfStay = 0;
					moveUp = !moveUp;
				}
			}
			else
			{
				framesOutOfStay++;
			}

		}
	}	
    void CheckTouches()
    {
		if (hasTouches)
        {
            if (enableMultiTouch)
            {
                // Each touch overwrites buttonState, so the last touch in the list decides the
                // result.
                for (int i = 0; i < touches.Count; i++)
                {
                    if (touches[i].phase == TouchPhase.Began)
                    {
                        buttonState = ButtonState.Down;
                    }
                    else
                    {
                        buttonState = ButtonState.Stay;
                    }
                }
            }
            else
            {
                if (GetTouch(0).phase == TouchPhase.Began)
                {
                    buttonState = ButtonState.Down;
                }
                else
                {
                    buttonState = ButtonState.Stay;
                }
            }
        }
        else
        {
            // Having no touches counts as a release.
            buttonState = ButtonState.Up;
        }
    }

	void OnGUI ()
	{
		if (Time.timeScale > 0) {

			// buttonTexture1 shows while moveUp is true and buttonTexture2 after each flip.
			if (moveUp)
				GUI.DrawTexture (ControlRect, buttonTexture1);
			else
				GUI.DrawTexture (ControlRect, buttonTexture2);
		}

	}
}
