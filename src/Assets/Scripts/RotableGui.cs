/*
 * Steering wheel control. Each frame the Horizontal axis sets the angle, with an axis of 1 giving
 * -150, and a pointer on the wheel overrides it through Girar.
 */
using UnityEngine;

[System.Serializable]
public class RotableGui : MonoBehaviour {
	public float angle = 0;
	public float maxAngle = 150;
	
	public void Update () {
		if (d.pause) return;
		
		angle = -Input.GetAxis("Horizontal") * maxAngle;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
			foreach (Touch touch in Input.touches) {
				if (guiTexture.HitTest(touch.position)) Girar(touch.position);
			}
		}
		else if (Input.GetMouseButton(0) && guiTexture.HitTest(Input.mousePosition)) Girar(Input.mousePosition);
	}
	
	// The pointer's angle round the wheel's centre: straight above is 0, counter-clockwise positive.
	public void Girar (Vector3 punto) {
		Vector3 centro = guiTexture.pixelInset.center;
		// Centre (50, 50) and pointer (10, 50) give Atan2(40, 0), which is 90 degrees. A pointer
		// straight below gives 180, clamped to 150.
		angle = Mathf.Clamp(Mathf.Atan2(centro.x - punto.x, punto.y - centro.y) * Mathf.Rad2Deg, -maxAngle, maxAngle);
	}
}
