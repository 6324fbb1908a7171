/*
 * Two menu button handlers: one opens scene index 1 and the other quits the application.
 */
using UnityEngine;

public class gMenu : MonoBehaviour {

	public void LoadLevels(){
		Application.LoadLevel(1);
	}

	public void AppQuit(){
		Application.Quit();
	}
}
