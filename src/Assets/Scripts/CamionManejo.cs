/*
 * Drives the truck. Each physics step reads the on-screen wheel, pedals and gear lever and turns
 * them into steering, motor and brake torque on the wheel colliders. It also picks a gear from
 * wheel speed and updates the engine pitch and the brake and reverse light materials. Start must
 * run first, because it finds all those controls, lights and materials by scene path or name. Once
 * LevelManager.gameEnded is set, the truck is held with full brake torque.
 */
using UnityEngine;

[System.Serializable]
public class CamionManejo : MonoBehaviour {
	private LevelManager levelManager;
	
	public Transform CenterOfMass;
	private RotableGui volante;
	private PedalAcelerador pedalAcelerador;
	private PedalFreno pedalFreno;
	public PalancaCambios palancaCambios;
	
		
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider MiddleLeftWheel;
	public WheelCollider MiddleRightWheel;
	
	public AudioClip CrashSound;
	public AudioClip AirStopSound;
	
	public float[] GearRatio;  // Gear ratio from first to last gear
	public int CurrentGear;	   // Current gear, public for debug purpose
	
	public float MaxSpeedFwd = 6;
	public float MaxSpeedRev = 3;
		
	public float EngineTorque = 230.0f;	// Engine Torque
	public float MaxEngineRPM = 3000.0f; // Maximum engine RPM
	public float MinEngineRPM = 1000.0f; // Minimum engine RPM
	public float BrakeTorque = 1000.0f;	// Brake Torque
	
	private float EngineRPM = 0.0f; // Current engine RPM
	
	
	public bool AttachedTrailer = false;
	
	public GameObject tutorialObjects;
	
	private bool permitirAirStopSound = false;
	public AudioSource soundBack;
	
	private Material lightMaterial;
	private Material difuseMaterial;
	private Renderer reverseLight_1;
	private Renderer reverseLight_2;
	private Renderer reverseLight_3;
	private Renderer reverseLight_4;
	private Renderer stopLight_1;
	private Renderer stopLight_2;
	private Renderer stopLight_3;
	private Renderer stopLight_4;
	/// <summary>
	/// Hold the last brake and reverse values seen, so the light materials are swapped only when
	/// the input changes.
	/// </summary>
	private int lastPedalFreno = 0;
	private bool lastPedalReversa = false;
	
	private SmoothFollow cam;
	
	public void Start() {
		// The shadow is destroyed only when the graphics device string names OpenGL ES 2.0, OpenGL
		// ES 3.0 or Direct3D and the player is neither WP8 nor a Tegra device; the second if is
		// the body of the first.
		if (SystemInfo.graphicsDeviceVersion.Contains("OpenGL ES 2.0")
		|| SystemInfo.graphicsDeviceVersion.Contains("OpenGL ES 3.0")
		|| SystemInfo.graphicsDeviceVersion.Contains("Direct3D"))
		if (Application.platform != RuntimePlatform.WP8Player 
		&& !SystemInfo.graphicsDeviceName.Contains("Tegra")) Destroy(GameObject.Find("Truck/Shadow"));
		
		cam = GameObject.Find("Main Camera").GetComponent(typeof(SmoothFollow)) as SmoothFollow;
		
		rigidbody.centerOfMass = CenterOfMass.localPosition;
		
		levelManager = GameObject.Find("LevelManager").GetComponent("LevelManager") as LevelManager;
		volante = GameObject.Find("GUIElements/GameControls/TruckControl/Volante").GetComponent("RotableGui") as RotableGui;
		pedalAcelerador = GameObject.Find("GUIElements/GameControls/TruckControl/Acelerador").GetComponent("PedalAcelerador") as PedalAcelerador;
		pedalFreno = GameObject.Find("GUIElements/GameControls/TruckControl/Freno").GetComponent("PedalFreno") as PedalFreno;
		
		soundBack = GameObject.Find("SoundBack").GetComponent(typeof(AudioSource)) as AudioSource;
		
		if (GameObject.Find("Trailer/TutorialObjects")) tutorialObjects = GameObject.Find("Trailer/TutorialObjects");
		
		Time.timeScale = 1;
		
		reverseLight_1 = GameObject.Find("ReverseLight_1").GetComponent(typeof(Renderer)) as Renderer;
		reverseLight_2 = GameObject.Find("ReverseLight_2").GetComponent(typeof(Renderer)) as Renderer;
		reverseLight_3 = GameObject.Find("ReverseLight_3").GetComponent(typeof(Renderer)) as Renderer;
		reverseLight_4 = GameObject.Find("ReverseLight_4").GetComponent(typeof(Renderer)) as Renderer;
		stopLight_1 = GameObject.Find("StopLight_1").GetComponent(typeof(Renderer)) as Renderer;
		stopLight_2 = GameObject.Find("StopLight_2").GetComponent(typeof(Renderer)) as Renderer;
		stopLight_3 = GameObject.Find("StopLight_3").GetComponent(typeof(Renderer)) as Renderer;
		stopLight_4 = GameObject.Find("StopLight_4").GetComponent(typeof(Renderer)) as Renderer;
		
		lightMaterial = Resources.Load("lightMaterial") as Material;
		difuseMaterial = Resources.Load("difuseMaterial") as Material;
	}
	
	public void Update() {
		if (tutorialObjects) {
			if (AttachedTrailer) tutorialObjects.SetActive(false);
			else tutorialObjects.SetActive(true);
		}
	}
	
	public void FixedUpdate() {
		// Example: front wheels at 200 rpm in a gear with ratio 10 give 2000 engine RPM.
		EngineRPM = ((FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2) * GearRatio[CurrentGear];
		ShiftGears();
		
		var minSonidoMotor = 0.8f;
		// Pitch rises linearly from 0.8 at rest: with MaxSpeedFwd 6, a speed of 6 gives
		// 0.8/6*6+0.8 = 1.6.
		var motorP = minSonidoMotor / MaxSpeedFwd;
		audio.pitch = Mathf.Abs(motorP * rigidbody.velocity.magnitude + minSonidoMotor);
		
		LucesStop();
		
		if (pedalAcelerador.forward == 0 && pedalFreno.brake == 0) {
			MiddleLeftWheel.brakeTorque = 50;
			MiddleRightWheel.brakeTorque = 50;
		}
		
		PalancaCambios();
		
		// The brake input is 0 or 1, so the rear wheels get either no brake or the full
		// BrakeTorque of 1000.
		MiddleLeftWheel.brakeTorque = BrakeTorque * pedalFreno.brake;
		MiddleRightWheel.brakeTorque = BrakeTorque * pedalFreno.brake;
		
		// A wheel angle of 100 becomes a steer angle of -20 degrees on both front wheels.
		FrontLeftWheel.steerAngle = (-volante.angle)/5;
		FrontRightWheel.steerAngle = (-volante.angle)/5;
		
		// This runs after the pedal brake, so an ended game overrides the pedal and holds the
		// truck.
		if (LevelManager.gameEnded) {
			MiddleLeftWheel.brakeTorque = BrakeTorque;
			MiddleRightWheel.brakeTorque = BrakeTorque;
		}
		
		// The air-brake sound is armed once speed passes 0.5 and plays once when the truck then
		// drops below 0.01, so it does not repeat while the truck stands still.
		if (rigidbody.velocity.magnitude < 0.01f && permitirAirStopSound) {
			audio.PlayOneShot(AirStopSound, 1);
			permitirAirStopSound = false;
		}
		if (rigidbody.velocity.magnitude > 0.5f) permitirAirStopSound = true;
	}
	
	/// <summary>
	/// Changes gear only when engine RPM leaves the band between MinEngineRPM and MaxEngineRPM, and
	/// keeps the current gear if no gear fits.
	/// </summary>
	public void ShiftGears()
	{
		var AppropriateGear = CurrentGear;

		if( EngineRPM >= MaxEngineRPM ) {
			// Takes the first gear, counting up from index 0, whose front-left rpm times ratio
			// stays under the maximum. Example: ratios {10, 6, 4} at 400 rpm give 4000 and then
			// 2400, so gear 1 is chosen.
			for( var i = 0; i < GearRatio.Length; i ++ ) {
				if( FrontLeftWheel.rpm*GearRatio[i] < MaxEngineRPM ) {
					AppropriateGear = i;
					break;
				}
			}
			CurrentGear = AppropriateGear;
		}

		if( EngineRPM <= MinEngineRPM ) {
			AppropriateGear = CurrentGear;
			// Takes the last gear, counting down from the end, whose product exceeds the minimum.
			// With the same ratios at 120 rpm, 480 and 720 fail and 1200 picks gear 0.
			for( var j = GearRatio.Length-1; j >= 0; j -- ) {
				if( FrontLeftWheel.rpm*GearRatio[j] > MinEngineRPM ) {
					AppropriateGear = j;
					break;
				}
			}
			CurrentGear = AppropriateGear;
		}
	}
	
	public void OnTriggerStay(Collider other) {
		if (other.name == "WinPoint") {
			// A win needs the truck at rest inside WinPoint, a game that has not ended and, when
			// the level requires it, an attached trailer; this check runs every physics step while
			// the truck overlaps the trigger.
			if (rigidbody.velocity.magnitude < 0.01f && !LevelManager.gameEnded) {
				if (levelManager.requireTrailerToWin) {
					if (AttachedTrailer) levelManager.Win();
				}
				else levelManager.Win();
			}
			
		}
	}
	
	
	public void OnCollisionEnter(Collision collision) {
		// Any collider except the listed names and the Ground tag counts as a crash while the game
		// is still running.
		if (collision.collider.name != "Puente" && collision.collider.name != "Trailer"
		&& collision.collider.name != "Ground" && collision.collider.tag != "Ground"
		&& collision.collider.name != "Subida" && collision.collider.name != "Acoplado"
		&& collision.collider.name != "EngancheAcoplado" && !LevelManager.gameEnded) {
			audio.PlayOneShot(CrashSound, 1);
			
			levelManager.GameOver("Oh no, you have crashed!");
			
			var crashPos = collision.contacts[0].point;
			
			// A camera target is spawned at the first contact point and the follow camera is
			// pointed at it.
			var target = Instantiate(Resources.Load("TargetCrashCamera"), crashPos, transform.rotation) as GameObject;
			
			cam.target = target.transform;
		}
	}
	
	/// <summary>
	/// Switches the four stop lights between the red lit material and the gray diffuse one, but
	/// only on frames where the brake value differs from the last one seen.
	/// </summary>
	public void LucesStop() {
		if (pedalFreno.brake != 0) {
			if (pedalFreno.brake != lastPedalFreno) {
				lastPedalFreno = pedalFreno.brake;
				stopLight_1.material = lightMaterial;
				stopLight_1.material.color = Color.red;
				stopLight_2.material = lightMaterial;
				stopLight_2.material.color = Color.red;
				stopLight_3.material = lightMaterial;
				stopLight_3.material.color = Color.red;
				stopLight_4.material = lightMaterial;
				stopLight_4.material.color = Color.red;
			}
		}
		else {
			if (pedalFreno.brake != lastPedalFreno) {
				lastPedalFreno = pedalFreno.brake;
				stopLight_1.material = difuseMaterial;
				stopLight_1.material.color = Color.gray;
				stopLight_2.material = difuseMaterial;
				stopLight_2.material.color = Color.gray;
				stopLight_3.material = difuseMaterial;
				stopLight_3.material.color = Color.gray;
				stopLight_4.material = difuseMaterial;
				stopLight_4.material.color = Color.gray;
			}
		}
	}
	
	/// <summary>
	/// Sets drive torque from the accelerator and the lever. Forward uses EngineTorque divided by
	/// the ratio (for example 230/10 = 23) and reverse uses the negative of that. Torque is cut to
	/// zero above MaxSpeedFwd 6 or MaxSpeedRev 3, and the backup sound and reverse lights follow
	/// the lever.
	/// </summary>
	public void PalancaCambios() {
		if (!palancaCambios.palancaReversa) {
			if (soundBack.isPlaying) soundBack.Stop();
			MiddleLeftWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * pedalAcelerador.forward;
			MiddleRightWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * pedalAcelerador.forward;

			if (palancaCambios.palancaReversa != lastPedalReversa) {
				lastPedalReversa = palancaCambios.palancaReversa;
				reverseLight_1.material = difuseMaterial;
				reverseLight_2.material = difuseMaterial;
				reverseLight_3.material = difuseMaterial;
				reverseLight_4.material = difuseMaterial;
			}
			
			if (rigidbody.velocity.magnitude > MaxSpeedFwd)	{
				MiddleLeftWheel.motorTorque = 0;
				MiddleRightWheel.motorTorque = 0;
			}
		}
		
		if (palancaCambios.palancaReversa) {
			if (!soundBack.isPlaying) soundBack.Play();
			MiddleLeftWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * pedalAcelerador.forward * -1;
			MiddleRightWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * pedalAcelerador.forward * -1;

			if (palancaCambios.palancaReversa != lastPedalReversa) {
				lastPedalReversa = palancaCambios.palancaReversa;
				reverseLight_1.material = lightMaterial;
				reverseLight_2.material = lightMaterial;
				reverseLight_3.material = lightMaterial;
				reverseLight_4.material = lightMaterial;
			}
			
			if (rigidbody.velocity.magnitude > MaxSpeedRev)	{
				MiddleLeftWheel.motorTorque = 0;
				MiddleRightWheel.motorTorque = 0;
			}
		}
	}
}
