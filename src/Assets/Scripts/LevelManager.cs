/*
 * Controls the result panel. Start finds it by path and hides it, GameOver shows it with a message
 * and without Siguiente, and Win shows it with Siguiente.
 */
using UnityEngine;

[System.Serializable]
public class LevelManager : MonoBehaviour {
	public static bool gameEnded = false;
	public static int nextLevel;
	public bool requireTrailerToWin = false;
	
	private GameObject resultado;
	private GameObject siguiente;
	private GUIText mensaje;
	
	public void Start () {
		resultado = GameObject.Find("GUIElements/Resultado");
		siguiente = GameObject.Find("GUIElements/Resultado/Siguiente");
		mensaje = GameObject.Find("GUIElements/Resultado/Mensaje").GetComponent("GUIText") as GUIText;
		resultado.SetActive(false);
	}
	
	public void GameOver (string message) {
		gameEnded = true;
		mensaje.text = message;
		siguiente.SetActive(false);
		resultado.SetActive(true);
	}
	
	public void Win () {
		gameEnded = true;
		// level_1 gives 2, and a name whose remainder is not an integer makes int.Parse throw.
		nextLevel = int.Parse(Application.loadedLevelName.Replace("level_", "")) + 1;
		siguiente.SetActive(true);
		resultado.SetActive(true);
	}
}
