// The host's part: builds the level scene in code, runs one frame per input line and prints
// the state after each. Optional arguments: the platform, the graphics device version and name.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Behaviours that have already had Awake or Start called. HashSet.Add returns true only the
	/// first time, so Send calls each of these methods at most once per behaviour until Load clears
	/// the sets.
	/// </summary>
	static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
	/// <summary>
	/// Truck speed and wheel rpm from the last speed= and rpm= tokens. They carry over from frame
	/// to frame until a new token replaces them or Load resets them to 0.
	/// </summary>
	static float speed, rpm;
	/// <summary>
	/// Count of GUI controls built in the current scene, which gives each next control its x
	/// offset. Load zeroes it, so a rebuilt level places its controls the same way.
	/// </summary>
	static int controls;

	public static void Main(string[] args) {
		// The invariant culture makes the floats in Status print with a dot whatever the machine's
		// locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// A platform name not in RuntimePlatform makes Enum.Parse throw before any scene is built.
		if (args.Length > 0) Application.platform = System.Enum.Parse<RuntimePlatform>(args[0]);
		if (args.Length > 1) SystemInfo.graphicsDeviceVersion = args[1];
		if (args.Length > 2) SystemInfo.graphicsDeviceName = args[2];
		Load("level_1");
		string line;
		while ((line = System.Console.ReadLine()) != null) System.Console.WriteLine(Frame(line));
	}

	// A "level_N" name builds the level scene, "loading" a scene with a GameManager, any other name an empty scene.
	public static void Load(string scene) {
		// Dropping every object from the list is the whole unload. Nothing is destroyed; the old
		// objects are simply no longer reached by Find, Get or Send.
		GameObject.scene.Clear();
		awoken.Clear();
		started.Clear();
		speed = rpm = controls = 0;
		Application.loadedLevelName = scene;
		// Any name beginning level_ gets the same scene, so only loadedLevelName tells levels
		// apart.
		if (scene.StartsWith("level_")) BuildLevel();
		// GameManager's Start requests GameManager.levelToLoad on the next frame. When that names
		// a scene, the loading scene lasts one frame.
		if (scene == "loading") new GameObject("GameManager").AddComponent<GameManager>();
	}

	static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0) {
		GameObject g = new GameObject(name);
		// Transform positions are world positions, so x, y and z place the object in the world
		// whatever the parent. The parent only fixes its place in the hierarchy and its path.
		if (parent) g.transform.parent = parent.transform;
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static T Add<T>(string name, GameObject parent, float x = 0, float y = 0, float z = 0) where T : Component, new() {
		return Make(name, parent, x, y, z).AddComponent<T>();
	}

	// A GUI control: a GUITexture with its own 100 by 100 screen rect, the next along a row.
	static GameObject Gui(string name, GameObject parent) {
		GameObject g = Make(name, parent);
		// Controls take 100-pixel slots with y from 0 to 100. The first one built in a scene
		// covers x 0 to 100 with centre (50, 50), and the fourth covers x 300 to 400 with centre
		// (350, 50). So a click at one control's centre never lands in another.
		g.AddComponent<GUITexture>().pixelInset = new Rect { x = 100 * controls++, width = 100, height = 100 };
		return g;
	}

	// A hitch: tagged with its name, with a Collider.
	static GameObject Hitch(string name, GameObject parent) {
		GameObject g = Make(name, parent);
		// Tag and name are equal, so a tag check and a lookup by name pick the same hitch.
		g.tag = name;
		g.AddComponent<Collider>();
		return g;
	}

	static void BuildLevel() {
		// This is null when no difuseMaterial file is found, and the renderers below then get no
		// material.
		Material difuse = Resources.Load("difuseMaterial") as Material;
		GameObject truck = Make("Truck", null);
		truck.AddComponent<Rigidbody>();
		truck.AddComponent<AudioSource>();
		CamionManejo camion = truck.AddComponent<CamionManejo>();
		Make("Shadow", truck);
		// The truck stays at the origin, so this world point (0, -0.5, 0.3) is also its position
		// relative to the truck. The accelerate test expects the rigidbody's centre of mass to
		// equal it.
		camion.CenterOfMass = Make("CenterOfMass", truck, 0, -0.5f, 0.3f).transform;
		camion.FrontLeftWheel = Add<WheelCollider>("FrontLeftWheel", truck);
		camion.FrontRightWheel = Add<WheelCollider>("FrontRightWheel", truck);
		camion.MiddleLeftWheel = Add<WheelCollider>("MiddleLeftWheel", truck);
		camion.MiddleRightWheel = Add<WheelCollider>("MiddleRightWheel", truck);
		camion.GearRatio = new float[] { 4.31f, 2.71f, 1.88f, 1.41f, 1.13f, 0.93f };
		camion.CrashSound = new AudioClip { name = "CrashSound" };
		camion.AirStopSound = new AudioClip { name = "AirStopSound" };
		for (int i = 1; i <= 4; i++) {
			Add<Renderer>("ReverseLight_" + i, truck).material = difuse;
			Add<Renderer>("StopLight_" + i, truck).material = difuse;
		}
		Make("TargetCamera", truck, 0, 1, 0);
		EngancheCamion enganche = Hitch("EngancheCamion", truck).AddComponent<EngancheCamion>();
		enganche.texturaEnganchar = new Texture2D { name = "Enganchar" };
		enganche.texturatDesenganchar = new Texture2D { name = "Desenganchar" };

		GameObject trailer = Make("Trailer", null);
		trailer.AddComponent<Rigidbody>();
		trailer.AddComponent<Collider>();
		trailer.AddComponent<ConfigurableJoint>();
		Make("TutorialObjects", trailer);
		Hitch("EngancheAcoplado", trailer);

		Add<Collider>("WinPoint", null);
		Make("Luz", null);
		Add<AudioSource>("SoundBack", null);
		// Find can already see TargetCamera, which was made earlier in this method and is active.
		Add<Camera>("Main Camera", null, 0, 6, -10).gameObject.AddComponent<SmoothFollow>().target = GameObject.Find("TargetCamera").transform;
		Camera top = Add<Camera>("Camera Top", null, 0, 40, 0);
		// Only the main camera starts enabled. The top camera is turned 90 degrees about x, so its
		// forward (0, 0, 1) becomes (0, -1, 0), straight down.
		top.enabled = false;
		top.transform.rotation = Quaternion.Euler(90, 0, 0);
		Add<Camera>("Camera Far", null, 40, 20, 40).gameObject.AddComponent<CameraFar>();
		Add<LevelManager>("LevelManager", null).requireTrailerToWin = true;

		// Paths built here, such as GUIElements/Resultado/Siguiente, are what LevelManager's Find
		// calls match against.
		GameObject gui = Make("GUIElements", null), gameControls = Make("GameControls", gui), truckControl = Make("TruckControl", gameControls);
		Gui("Volante", truckControl).AddComponent<RotableGui>();
		Gui("Acelerador", truckControl).AddComponent<PedalAcelerador>();
		Gui("Freno", truckControl).AddComponent<PedalFreno>();
		camion.palancaCambios = Gui("Palanca", truckControl).AddComponent<PalancaCambios>();
		camion.palancaCambios.texturaForward = new Texture2D { name = "PalancaForward" };
		camion.palancaCambios.texturaReverse = new Texture2D { name = "PalancaReverse" };
		Gui("BotonEnganche", Make("Acoplado", gameControls));
		Gui("BotonLuz", gameControls).AddComponent<BotonLuz>();
		Gui("CameraChange", gameControls).AddComponent<CameraChangeButton>();
		Gui("CameraIzquierda", gameControls).AddComponent<CameraControl>().direction = Directions.izquierda;
		Gui("CameraDerecha", gameControls).AddComponent<CameraControl>().direction = Directions.derecha;
		GameObject resultado = Make("Resultado", gui);
		Add<GUIText>("Mensaje", resultado);
		// Menu, Repetir and Siguiente share one script and are told apart only by tipoBoton.
		Gui("Menu", resultado).AddComponent<BotonesResultado>().tipoBoton = Boton.menu;
		Gui("Repetir", resultado).AddComponent<BotonesResultado>().tipoBoton = Boton.repetir;
		Gui("Siguiente", resultado).AddComponent<BotonesResultado>().tipoBoton = Boton.siguiente;
	}

	// Any object of the scene by name, active or not.
	public static GameObject Get(string name) {
		return GameObject.scene.Find(g => g.name == name);
	}

	static float F(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static Vector3 Centre(string control) {
		// This throws a NullReferenceException when no object has that name or it has no
		// GUITexture, so a click= or touch= token must name a Gui control.
		return Get(control).GetComponent<GUITexture>().pixelInset.center;
	}

	// The object a message comes from: the scene's own, else a new one in front of the truck.
	static Collider Other(string name, Transform truck) {
		GameObject g = Get(name);
		// When the scene has no object of that name, one is made 3 units along world z from the
		// truck, so hit=Wall needs no wall in the level. A name already in the scene, active or
		// not, is reused.
		if (!g) g = Make(name, null, truck.position.x, truck.position.y, truck.position.z + 3);
		// An existing Collider is reused, else one is added, so repeated messages for one name
		// never stack colliders.
		return g.GetComponent<Collider>() ?? g.AddComponent<Collider>();
	}

	// Calls a method on every behaviour of an active object that the filter takes.
	static void Send(string method, System.Func<MonoBehaviour, bool> which, params object[] args) {
		// Both loops walk copies, so behaviours may add or destroy objects and components while
		// being called. Objects made during a pass are first reached by the next pass.
		foreach (GameObject g in GameObject.scene.ToArray()) {
			foreach (Component c in g.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				// GetMethod without binding flags finds only public methods, so the scripts'
				// Start, Update and the rest must be public to be called.
				MethodInfo m = b == null ? null : b.GetType().GetMethod(method);
				// The filter runs last, so awoken and started only record behaviours that have the
				// method and sit on an active object. A behaviour on an inactive object gets its
				// Awake once the object becomes active. Exceptions thrown by the method reach the
				// caller unwrapped.
				if (m != null && g.activeInHierarchy && which(b)) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}
	}

	public static string Frame(string line) {
		// Last frame's keys become keysBefore, which is how GetKeyDown tells a new press from a
		// held key. A key such as w given on two lines in a row is down only on the first.
		Input.keysBefore = Input.keys;
		Input.keys = new HashSet<string>();
		// Axes, touches and the mouse buttons last only for the line that sets them, but
		// mousePosition is kept.
		Input.axes.Clear();
		Input.touches.Clear();
		Input.mouseButton = Input.mouseButtonDown = false;
		List<string[]> messages = new List<string[]>();
		// played is emptied each frame, so it lists only this frame's one-shot clips.
		AudioSource.played.Clear();
		foreach (string token in line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)) {
			string[] kv = token.Split('=', 2);
			// The value splits on ':' and ','. axis=Vertical:1 gives Vertical and 1, mouse=10,50
			// gives 10 and 50, and a token without = gives null.
			string[] v = kv.Length > 1 ? kv[1].Split(':', ',') : null;
			switch (kv[0]) {
				// click= presses at the named control's centre and counts as both held and just
				// pressed. mouse= only holds, so a script that checks GetMouseButtonDown ignores
				// it.
				case "click": Input.mousePosition = Centre(kv[1]); Input.mouseButton = Input.mouseButtonDown = true; break;
				case "mouse": Input.mousePosition = new Vector3(F(v[0]), F(v[1]), 0); Input.mouseButton = true; break;
				// The token is touch=Name or touch=Name:Phase, and the phase defaults to Began.
				case "touch": Input.touches.Add(new Touch { position = Centre(v[0]), phase = v.Length > 1 ? System.Enum.Parse<TouchPhase>(v[1]) : TouchPhase.Began }); break;
				case "axis": Input.axes[v[0]] = F(v[1]); break;
				case "speed": speed = F(kv[1]); break;
				case "rpm": rpm = F(kv[1]); break;
				// Collision and trigger tokens wait until after the update passes.
				case "hit": case "enter": case "exit": messages.Add(kv); break;
				// Anything else, bare or with an unknown key before =, becomes a key name such as
				// w or Joystick1Button15.
				default: Input.keys.Add(token); break;
			}
		}
		GameObject truck = GameObject.Find("Truck");
		if (truck) {
			// Velocity points along the truck's forward, which is +z while nothing rotates the
			// truck.
			truck.rigidbody.velocity = truck.transform.forward * speed;
			CamionManejo c = truck.GetComponent<CamionManejo>();
			c.FrontLeftWheel.rpm = c.FrontRightWheel.rpm = c.MiddleLeftWheel.rpm = c.MiddleRightWheel.rpm = rpm;
		}

		// Each frame runs Awake and Start once per behaviour, then Update, FixedUpdate and
		// LateUpdate on enabled behaviours, then the physics messages. A behaviour that is
		// disabled when Start runs gets its Start on a later frame, once enabled.
		Send("Awake", b => awoken.Add(b));
		Send("Start", b => b.enabled && started.Add(b));
		Send("Update", b => b.enabled);
		Send("FixedUpdate", b => b.enabled);
		Send("LateUpdate", b => b.enabled);
		// Physics messages go only to the truck and its descendants, and disabled behaviours
		// receive them too. The added / lets Truck itself match and keeps a path like Trucks out.
		System.Func<MonoBehaviour, bool> onTruck = b => (b.gameObject.path + "/").StartsWith("Truck/");
		// enter= is delivered as OnTriggerStay on each frame the token is given, and exit= as
		// OnTriggerExit. A hit is one OnCollisionEnter with a single contact at the other object's
		// position.
		if (truck) foreach (string[] m in messages) {
			Collider other = Other(m[1], truck.transform);
			if (m[0] == "hit") Send("OnCollisionEnter", onTruck, new Collision { collider = other, contacts = new[] { new ContactPoint { point = other.transform.position } } });
			else Send(m[0] == "enter" ? "OnTriggerStay" : "OnTriggerExit", onTruck, other);
		}

		// A scene requested during the frame replaces the current one only here, after every pass.
		// Status already shows the new scene, and its behaviours first run on the next frame.
		if (Application.levelRequested != null) {
			Load(Application.levelRequested);
			Application.levelRequested = null;
		}
		return Status();
	}

	static string Status() {
		GameObject truck = Get("Truck");
		// Scenes without a truck, such as loading, report only their name.
		if (!truck) return Application.loadedLevelName;
		CamionManejo c = truck.GetComponent<CamionManejo>();
		Material stop = Get("StopLight_1").GetComponent<Renderer>().material;
		// Values read with Get also come from inactive objects. shadow is false once Shadow has
		// been destroyed, since Destroy removes it from the scene list.
		return $"{Application.loadedLevelName} gear={c.CurrentGear} reverse={c.palancaCambios.palancaReversa} motor={c.MiddleLeftWheel.motorTorque:0.##} "
			+ $"brake={c.MiddleLeftWheel.brakeTorque} steer={c.FrontLeftWheel.steerAngle:0.##} stop={stop.name} {stop.color} "
			+ $"reverseLight={Get("ReverseLight_1").GetComponent<Renderer>().material.name} backup={Get("SoundBack").GetComponent<AudioSource>().isPlaying} "
			+ $"pitch={c.audio.pitch:0.##} luz={Get("Luz").activeSelf} shadow={(bool)Get("Shadow")} camera={Get("CameraChange").GetComponent<CameraChangeButton>().currentCamera} "
			+ $"main={Get("Main Camera").transform.position} top={Get("Camera Top").transform.position} hitchButton={Get("BotonEnganche").GetComponent<GUITexture>().enabled} "
			+ $"attached={c.AttachedTrailer} ended={LevelManager.gameEnded} message=\"{Get("Mensaje").GetComponent<GUIText>().text}\" sounds={string.Join(",", AudioSource.played)}";
	}
}
