/*
 * Switches one canvas between being drawn through the assigned camera and being drawn as a screen
 * overlay.
 */
using UnityEngine;

public class CanvasRendererManager : MonoBehaviour {

	public Camera cam;
	public Canvas cv;
    
	public void ChangeToGameMode()
    {
        cv.renderMode = RenderMode.ScreenSpaceCamera;
       	cv.worldCamera = cam;
	}

	public void ChangeToUIMode()
    {
		cv.renderMode = RenderMode.ScreenSpaceOverlay;
	}
}
