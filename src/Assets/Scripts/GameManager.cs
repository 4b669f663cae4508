/*
 * Requests the scene named by the static levelToLoad as soon as it starts.
 */
using UnityEngine;

[System.Serializable]
public class GameManager : MonoBehaviour {
	public static string levelToLoad;
	
	public void Start () {
		Application.LoadLevel(levelToLoad);
	}
}
