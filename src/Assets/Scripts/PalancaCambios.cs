/*
 * Holds the forward or reverse state of the gear lever, which CamionManejo reads each physics
 * step. Joystick button 15 toggles it on any platform, and a new touch or mouse press on the lever
 * texture toggles it too, swapping the image between the forward and reverse textures.
 */
using UnityEngine;

[System.Serializable]
public class PalancaCambios : MonoBehaviour {
	public Texture2D texturaForward;
	public Texture2D texturaReverse;
	public GUITexture gTexture;
	public bool palancaReversa = false;
	
	public void Start() {
		gTexture = GameObject.Find("GUIElements/GameControls/TruckControl/Palanca").GetComponent("GUITexture") as GUITexture;
	}
	
	public void Update() {
		if (d.pause) return;
		
		// This is checked before touch and mouse input, so a joystick press and a tap in the same
		// frame cancel out.
		if (Input.GetKeyDown(KeyCode.Joystick1Button15)) {
			if (palancaReversa) {
				palancaReversa = false;
				gTexture.texture = texturaForward;
			}
			else {
				palancaReversa = true;
				gTexture.texture = texturaReverse;
			}
		}
		
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
			foreach (Touch touch in Input.touches) {
				if (gTexture.HitTest(touch.position) && touch.phase == TouchPhase.Began) {	
					if (palancaReversa) {
						palancaReversa = false;
						gTexture.texture = texturaForward;
					}
					else {
						palancaReversa = true;
						gTexture.texture = texturaReverse;
					}
				}
			}
		}
		else if (Input.GetMouseButtonDown(0) && gTexture.HitTest(Input.mousePosition)) {	
			if (palancaReversa) {
				palancaReversa = false;
				gTexture.texture = texturaForward;
			}
			else {
				palancaReversa = true;
				gTexture.texture = texturaReverse;
			}
		}
	}
}
