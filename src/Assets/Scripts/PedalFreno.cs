using UnityEngine;

[System.Serializable]
public class PedalFreno : MonoBehaviour {
	public int brake;

	public void Start() {
		
	}
	
	public void Update() {
		if (d.pause) return;
		
		brake = 0;
		Color temp = guiTexture.color;
		temp.a = 0.2f;
		guiTexture.color = temp;
		
		if (Input.GetAxis("Vertical") < 0){
			Color temp2 = guiTexture.color;
			temp2.a = 0.35f;
			guiTexture.color = temp2;
			brake = 1;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
			foreach (Touch touch in Input.touches) {
				if (guiTexture.HitTest(touch.position)) {
					Color temp3 = guiTexture.color;
					temp3.a = 0.35f;
					guiTexture.color = temp3;
					
					brake = 1;
				}
			}
		}
		else {
			if (Input.GetMouseButton(0) && guiTexture.HitTest(Input.mousePosition)) {
				Color temp4 = guiTexture.color;
				temp4.a = 0.35f;
				guiTexture.color = temp4;
				
				brake = 1;
			}
			
			if (Input.GetKey("s")) {
				Color temp5 = guiTexture.color;
				temp5.a = 0.35f;
				guiTexture.color = temp5;
				
				brake = 1;
			}
		}
	}
}
