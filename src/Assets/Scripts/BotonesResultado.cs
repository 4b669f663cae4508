/*
 * Handles the result-screen buttons: a new tap or click on the texture runs the action chosen by
 * tipoBoton, which either returns to main_menu, reloads the current scene or moves on to the next
 * level.
 */
using UnityEngine;

[System.Serializable]
public class BotonesResultado : MonoBehaviour {
	
	public Boton tipoBoton;
	
	public void Update () {
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			foreach (Touch touch in Input.touches) {
				if (guiTexture.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
					if (tipoBoton == Boton.menu) Application.LoadLevel("main_menu");
					if (tipoBoton == Boton.repetir) {	
						// Cleared before reloading so the replayed level does not start already
						// finished.
						LevelManager.gameEnded = false;
						Application.LoadLevel(Application.loadedLevelName);
					}
					if (tipoBoton == Boton.siguiente) {
						LevelManager.gameEnded = false;
						// Example: nextLevel 5 gives level_5, which goes through the loading
						// scene, while level_26 is treated as past the last level and returns to
						// the menu instead.
						GameManager.levelToLoad = "level_" + LevelManager.nextLevel;
						if (GameManager.levelToLoad == "level_26") Application.LoadLevel("main_menu");
						else Application.LoadLevel("loading");
					}
				}
			}
		}
		else if (Input.GetMouseButtonDown(0) && guiTexture.HitTest(Input.mousePosition)) {
			if (tipoBoton == Boton.menu) Application.LoadLevel("main_menu");
			if (tipoBoton == Boton.repetir) {	
				LevelManager.gameEnded = false;
				Application.LoadLevel(Application.loadedLevelName);
			}
			if (tipoBoton == Boton.siguiente) {
				LevelManager.gameEnded = false;
				GameManager.levelToLoad = "level_" + LevelManager.nextLevel;
				if (GameManager.levelToLoad == "level_26") Application.LoadLevel("main_menu");
				else Application.LoadLevel("loading");		
			}
		}
	}
}
