/*
 * Toggles between the main and top camera when its GUI control is pressed. On mobile platforms a
 * touch that begins inside it does this, elsewhere a mouse press over it. Start must find both
 * cameras before any toggle.
 */
using UnityEngine;

[System.Serializable]
public class CameraChangeButton : MonoBehaviour {
	public Cameras currentCamera = Cameras.normal;
	
	private Camera cameraNormal;
	private Camera cameraTop;
	
	public void Start () {
		cameraNormal = GameObject.Find("Main Camera").GetComponent(typeof(Camera)) as Camera;
		cameraTop = GameObject.Find("Camera Top").GetComponent(typeof(Camera)) as Camera;
	}
	
	public void Update () {
		if (d.pause) return;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
			foreach (Touch touch in Input.touches) {
				// Two touches beginning on the control in one frame toggle twice, back to the same
				// camera.
				if (guiTexture.HitTest(touch.position) && touch.phase == TouchPhase.Began) CambiarCamara();
			}
		}
		else if (Input.GetMouseButtonDown(0) && guiTexture.HitTest(Input.mousePosition)) CambiarCamara();
	}
	
	public void CambiarCamara () {
		if (currentCamera == Cameras.normal) currentCamera = Cameras.top;
		else currentCamera = Cameras.normal;
		
		cameraNormal.enabled = currentCamera == Cameras.normal;
		cameraTop.enabled = currentCamera == Cameras.top;
	}
}
