/*
 * Couples and uncouples the trailer. While this hitch trigger touches an EngancheAcoplado collider
 * the hitch button appears, and a tap or click on it connects the trailer's ConfigurableJoint to
 * the truck or clears it. The coupled state is copied into CamionManejo.AttachedTrailer, which
 * there decides the win rule and the tutorial display.
 */
using UnityEngine;

[System.Serializable]
public class EngancheCamion : MonoBehaviour {
	
	public bool permitirEnganchar = false;
	public bool enganchado = false;
	public GUITexture guiEnganche;
	public Texture2D texturaEnganchar;
	public Texture2D texturatDesenganchar;
	public Rigidbody engancheCamion;
	
	private ConfigurableJoint joint;
	
	public void Start() {
		if (GameObject.Find("Trailer")) joint = GameObject.Find("Trailer").GetComponent("ConfigurableJoint") as ConfigurableJoint;
		guiEnganche = GameObject.Find("GUIElements/GameControls/Acoplado/BotonEnganche").GetComponent("GUITexture") as GUITexture;
		guiEnganche.enabled = false;
	}
	
	public void Update() {
		// While the button is hidden, all input is ignored.
		if (d.pause || !guiEnganche.enabled) return;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
			foreach (Touch touch in Input.touches) {
				if (guiEnganche.HitTest(touch.position) && touch.phase == TouchPhase.Began) Tocar();
			}
		}
		else if (Input.GetMouseButtonDown(0) && guiEnganche.HitTest(Input.mousePosition)) Tocar();
	}
	
	public void Tocar() {
		if (enganchado) Desenganchar();
		else if (permitirEnganchar) Enganchar();
	}
	
	public void OnTriggerStay(Collider other) {
		if (collider.tag == "EngancheCamion" && other.tag == "EngancheAcoplado" && !enganchado) {
			guiEnganche.enabled = true;
			guiEnganche.texture = texturaEnganchar;
			permitirEnganchar = true;
		}
	}
	
	public void OnTriggerExit(Collider other) {
		// The button stays visible when already coupled so that it can uncouple, but coupling
		// permission is dropped on any exit.
		if (collider.tag == "EngancheCamion" && other.tag == "EngancheAcoplado" && !enganchado) guiEnganche.enabled = false;
		permitirEnganchar = false;
	}
	
	public void Enganchar() {
		enganchado = true;
		joint.connectedBody = GameObject.Find("Truck").rigidbody;
		guiEnganche.texture = texturatDesenganchar;
		(GameObject.Find("Truck").GetComponent("CamionManejo") as CamionManejo).AttachedTrailer = enganchado;
	}
	
	public void Desenganchar() {
		enganchado = false;
		// The texture is not reset here; OnTriggerStay restores the couple image on the next step
		// while the hitches still overlap.
		joint.connectedBody = null;
		(GameObject.Find("Truck").GetComponent("CamionManejo") as CamionManejo).AttachedTrailer = enganchado;
	}
}
