/*
 * Turns a screen button into a held camera control. While it is touched, or the mouse is held on
 * it, the normal camera's target rotates left or right or the top camera is translated, depending
 * on cameraChange.currentCamera. The button is drawn at alpha 0.2 and brightened to 0.35 while
 * pressed. At the end of every unpaused frame the top camera is pinned above the target.
 */
using UnityEngine;

[System.Serializable]
public class CameraControl : MonoBehaviour {
	
	private CameraChangeButton cameraChange;
	private Transform cameraTarget;
	public Directions direction;
	
 	private Transform cameraTop;
	
	public void Awake () {
		cameraTarget = GameObject.Find("TargetCamera").transform;
		cameraTop = GameObject.Find("Camera Top").transform;
		cameraChange = GameObject.Find("CameraChange").GetComponent(typeof(CameraChangeButton)) as CameraChangeButton;
	}
	
	public void Update () {
		if (d.pause) return;
		
		Color temp = guiTexture.color;
		temp.a = 0.2f;
		guiTexture.color = temp;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
			foreach (Touch touch in Input.touches) {
				if (guiTexture.HitTest(touch.position)) {
					temp.a = 0.35f;
					guiTexture.color = temp;
					
					if (cameraChange.currentCamera == Cameras.normal) {
						// The speed is 60 degrees per second, so a 0.02 s frame turns the target
						// 1.2 degrees, and each touch on the button applies the turn again.
						if (direction == Directions.izquierda) cameraTarget.Rotate(0, 60 * Time.deltaTime, 0);
						if (direction == Directions.derecha) cameraTarget.Rotate(0, 60 * Time.deltaTime * -1, 0);
					}
					else if (cameraChange.currentCamera == Cameras.top) {
						if (direction == Directions.izquierda) cameraTop.Translate(0, 0, 50 * Time.deltaTime *-1);
						if (direction == Directions.derecha) cameraTop.Translate(0, 0, 50 * Time.deltaTime);
					}
				}	
			}
		}
		else if (Input.GetMouseButton(0) && guiTexture.HitTest(Input.mousePosition)) {
			temp.a = 0.35f;
			guiTexture.color = temp;
			
			if (cameraChange.currentCamera == Cameras.normal) {
				if (direction == Directions.izquierda) cameraTarget.Rotate(0, 60 * Time.deltaTime, 0);
				if (direction == Directions.derecha) cameraTarget.Rotate(0, 60 * Time.deltaTime * -1, 0);
			}
			else if (cameraChange.currentCamera == Cameras.top) {
				if (direction == Directions.izquierda) cameraTop.Translate(0, 0, 50 * Time.deltaTime *-1);
				if (direction == Directions.derecha) cameraTop.Translate(0, 0, 50 * Time.deltaTime);
			}
		}
		// Only the height is kept from the translate: x and z are copied from the target, and y is
		// clamped, so 90 becomes 80 and 10 becomes 15.
		cameraTop.position = new Vector3(cameraTarget.position.x, Mathf.Clamp(cameraTop.position.y, 15, 80), cameraTarget.position.z);
	}
}
