/*
 * Produces the accelerator input as 0 or 1. It is reset every frame and set to 1 by a positive
 * Vertical axis, by a touch on the pedal on mobile, or elsewhere by a held mouse button on the
 * pedal or the W key.
 */
using UnityEngine;

[System.Serializable]
public class PedalAcelerador : MonoBehaviour {
	public int forward;

	public void Start() {
		
	}
	
	public void Update() {
		if (d.pause) return;
		
		forward = 0;
		Color temp = guiTexture.color;
		temp.a = 0.2f;
		// The idle alpha is 0.2, and any press raises it to 0.35.
		guiTexture.color = temp;
		
		if (Input.GetAxis("Vertical") > 0){
			print("Menor");
			temp.a = 0.35f;
			guiTexture.color = temp;
			forward = 1;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
			foreach (Touch touch in Input.touches) {
				if (guiTexture.HitTest(touch.position)) {
					temp.a = 0.35f;
					guiTexture.color = temp;
					
					forward = 1;
				}
			}
		}
		else {
			if (Input.GetMouseButton(0) && guiTexture.HitTest(Input.mousePosition)) {
				temp.a = 0.35f;
				guiTexture.color = temp;
				
				forward = 1;
			}
			
			if (Input.GetKey("w")) {
				temp.a = 0.35f;
				guiTexture.color = temp;
				
				forward = 1;
			}
		}
	}
}
