// A small working replacement for Unity's standard-asset chase camera, written from its caller:
// each LateUpdate the camera moves smoothly toward a point behind and above its target, along the
// target's own back direction, and looks at the target.
using UnityEngine;

[System.Serializable]
public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float damping = 3.0f;
	
	public void LateUpdate () {
		if (!target) return;
		
		Vector3 wantedPosition = target.position - target.forward * distance + new Vector3(0, height, 0);
		transform.position = Vector3.Lerp(transform.position, wantedPosition, damping * Time.deltaTime);
		transform.LookAt(target);
	}
}
