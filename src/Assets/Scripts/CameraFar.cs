/*
 * Keeps this camera aimed at the object named Truck every frame.
 */
using UnityEngine;

[System.Serializable]
public class CameraFar : MonoBehaviour {
	
	public Transform target;
	
	public void Start () {
		target = GameObject.Find("Truck").transform;
	}
	
	public void Update () {
		transform.LookAt(target);
	}
}
