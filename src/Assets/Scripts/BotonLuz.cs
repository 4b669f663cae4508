/*
 * Toggles a scene object named Luz on and off when its GUI texture is tapped or clicked, and swaps
 * the button image to match the new state. The light starts hidden, and no input is handled in a
 * frame where d.pause is set.
 */
using UnityEngine;

[System.Serializable]
public class BotonLuz : MonoBehaviour {
	
	public GameObject luzObject;
	public Texture botonOn;
	public Texture botonOff;
	
	public void Start () {
		luzObject = GameObject.Find("Luz");
		botonOn = Resources.Load("BotonLuzOn") as Texture;
		botonOff = Resources.Load("BotonLuzOff") as Texture;
		
		// The light is hidden at start, so the first press turns it on and shows botonOn.
		luzObject.SetActive(false);
	}
	
	public void Update () {
		if (d.pause) return;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
			foreach (Touch touch in Input.touches) {
				if (guiTexture.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
					// Looked up again if the stored reference no longer points to a live object.
					if (!luzObject) luzObject = GameObject.Find("Luz");
					if (luzObject.activeInHierarchy) {
						luzObject.SetActive(false);
						guiTexture.texture = botonOff;
					}
					else {
						luzObject.SetActive(true);
						guiTexture.texture = botonOn;
					}
				}
			}
		}
		else if (Input.GetMouseButtonDown(0) && guiTexture.HitTest(Input.mousePosition)) {
			if (!luzObject) luzObject = GameObject.Find("Luz");
			if (luzObject.activeInHierarchy) {
				luzObject.SetActive(false);
				guiTexture.texture = botonOff;
			}
			else {
				luzObject.SetActive(true);
				guiTexture.texture = botonOn;
			}
		}
	}
}
