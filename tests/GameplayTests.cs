/*
 * Drives the level scene through Program.Frame, one string per frame in the console host's line
 * format, then reads the scene back with Get and Program.Get. Each test starts from the fresh
 * level_1 that Play builds, and the expected values are what the level scripts must produce from
 * that input.
 */
using UnityEngine;
using Xunit;

public class GameplayTests : Play {
	[Fact]
	public void AccelerateDrivesTheRearWheels() {
		Frames("w axis=Vertical:1");
		Assert.Equal(0, Truck.MiddleLeftWheel.brakeTorque);
		Assert.Equal(0.35f, Get<GUITexture>("Acelerador").color.a);
		// The expected torque is 230 divided by GearRatio[0], which is 4.31 from BuildLevel,
		// giving about 53.36.
		Assert.Equal(230 / 4.31f, Truck.MiddleRightWheel.motorTorque);
		Assert.Equal(new Vector3(0, -0.5f, 0.3f), Get<Rigidbody>("Truck").centerOfMass);
	}

	[Fact]
	public void BrakeLightsTheStopLights() {
		// light keeps pointing at the renderer, so each read returns the material copy assigned
		// most recently.
		Renderer light = Get<Renderer>("StopLight_4");
		Frames("s axis=Vertical:-1");
		Assert.Equal(1000, Truck.MiddleLeftWheel.brakeTorque);
		Assert.Equal(0, Truck.MiddleLeftWheel.motorTorque);
		Assert.Equal("lightMaterial " + Color.red, light.material.name + " " + light.material.color);
		Frames("");
		Assert.Equal("difuseMaterial " + Color.gray, light.material.name + " " + light.material.color);
	}

	[Fact]
	public void SteeringTurnsTheFrontWheels() {
		Frames("axis=Horizontal:1");
		// An axis of 1 makes RotableGui's angle -150, and the test expects a steer angle of 30.
		Assert.Equal(30, Truck.FrontRightWheel.steerAngle);
		// The point (10, 50) is inside Volante, the first control, whose centre is (50, 50). Girar
		// turns it into 90 degrees, and the test expects -18. mouse= holds the button without a
		// new press.
		Frames("mouse=10,50");
		Assert.Equal(-18, Truck.FrontLeftWheel.steerAngle, 3);
	}

	[Fact]
	public void GearLeverTogglesReverse() {
		Frames("click=Palanca", "w");
		Assert.Equal("PalancaReverse", Get<GUITexture>("Palanca").texture.name);
		Assert.Equal(-230 / 4.31f, Truck.MiddleLeftWheel.motorTorque);
		Assert.Equal("lightMaterial", Get<Renderer>("ReverseLight_1").material.name);
		Assert.True(Get<AudioSource>("SoundBack").isPlaying);
		// Joystick1Button15 was not down in the previous frame, so GetKeyDown sees a new press.
		Frames("Joystick1Button15");
		Assert.Equal("PalancaForward", Get<GUITexture>("Palanca").texture.name);
	}

	[Fact]
	public void GearboxShiftsAndTheEngineSounds() {
		Frames("rpm=800");
		Assert.Equal(1, Truck.CurrentGear);
		Frames("rpm=300 speed=3");
		Assert.Equal(0, Truck.CurrentGear);
		Assert.Equal(1.2f, Get<AudioSource>("Truck").pitch, 3);
		// Only speed changes here, since rpm stays 300 from the previous line. The next empty
		// frame clears played again.
		Frames("speed=0");
		Assert.Equal("AirStopSound", Assert.Single(AudioSource.played).name);
		Frames("");
		Assert.Empty(AudioSource.played);
	}

	[Fact]
	public void HeadlightsSwitchOnAndOff() {
		Frames("click=BotonLuz");
		Assert.True(Program.Get("Luz").activeSelf);
		Assert.Equal("BotonLuzOn", Get<GUITexture>("BotonLuz").texture.name);
		Frames("click=BotonLuz");
		Assert.False(Program.Get("Luz").activeSelf);
		Assert.Equal("BotonLuzOff", Get<GUITexture>("BotonLuz").texture.name);
	}

	[Fact]
	public void CrashEndsTheGame() {
		// No Wall exists, so the host makes one 3 units in front of the truck and sends it to the
		// truck's OnCollisionEnter.
		Frames("hit=Wall");
		Assert.Equal("CrashSound", Assert.Single(AudioSource.played).name);
		Assert.Equal("Oh no, you have crashed!", Get<GUIText>("Mensaje").text);
		Assert.True(Program.Get("Resultado").activeSelf && !Program.Get("Siguiente").activeSelf);
		Frames("");
		Assert.Equal(1000, Truck.MiddleLeftWheel.brakeTorque);
		Transform target = Get<SmoothFollow>("Main Camera").target;
		Assert.Equal("TargetCrashCamera(Clone)", target.name);
		Assert.Equal(Program.Get("Wall").transform.position, target.position);
	}

	[Fact]
	public void StoppingInWinPointWithTheTrailerWins() {
		// EngancheAcoplado already exists on the trailer, so the host reuses it rather than
		// creating one in front of the truck.
		Frames("enter=EngancheAcoplado", "click=BotonEnganche", "enter=WinPoint");
		Assert.True(LevelManager.gameEnded && Program.Get("Siguiente").activeInHierarchy);
		Assert.Equal(2, LevelManager.nextLevel);
	}

	[Fact]
	public void HitchingAndUnhitchingTheTrailer() {
		GUITexture button = Get<GUITexture>("BotonEnganche");
		Frames("enter=EngancheAcoplado");
		Assert.Equal("Enganchar", button.enabled ? button.texture.name : "hidden");
		Frames("click=BotonEnganche", "");
		Assert.Equal(Get<Rigidbody>("Truck"), Get<ConfigurableJoint>("Trailer").connectedBody);
		Assert.Equal("Desenganchar", button.texture.name);
		Assert.True(Truck.AttachedTrailer && !Program.Get("TutorialObjects").activeSelf);
		Frames("click=BotonEnganche", "");
		Assert.Null(Get<ConfigurableJoint>("Trailer").connectedBody);
		Assert.False(Truck.AttachedTrailer || !Program.Get("TutorialObjects").activeSelf);
		Frames("exit=EngancheAcoplado");
		Assert.False(button.enabled);
	}

	[Fact]
	public void ResultButtonsLoadTheirScenes() {
		Frames("hit=Wall", "click=Repetir");
		Assert.Equal("level_1", Application.loadedLevelName);
		Assert.False(LevelManager.gameEnded);
		// Siguiente first loads the loading scene, and the empty frame lets GameManager's Start
		// request the next level.
		Frames("enter=EngancheAcoplado", "click=BotonEnganche", "enter=WinPoint", "click=Siguiente");
		Assert.Equal("loading", Application.loadedLevelName);
		Frames("");
		Assert.Equal("level_2", Application.loadedLevelName);
		// Program.Load sets the scene name directly, so Win reads 25 from it and computes 26.
		Program.Load("level_25");
		Frames("enter=EngancheAcoplado", "click=BotonEnganche", "enter=WinPoint", "click=Siguiente");
		Assert.Equal("main_menu", Application.loadedLevelName);
		Program.Load("level_1");
		Frames("hit=Wall", "click=Menu");
		Assert.Equal("main_menu", Application.loadedLevelName);
	}

	[Fact]
	public void CameraButtonSwitchesCameras() {
		Frames("click=CameraChange");
		Assert.Equal(Cameras.top, Get<CameraChangeButton>("CameraChange").currentCamera);
		Assert.True(Get<Camera>("Camera Top").enabled && !Get<Camera>("Main Camera").enabled);
		Frames("click=CameraChange");
		Assert.True(Get<Camera>("Main Camera").enabled && !Get<Camera>("Camera Top").enabled);
	}

	[Fact]
	public void CameraButtonsTurnTheTargetOrMoveTheTopCamera() {
		Transform target = Program.Get("TargetCamera").transform, top = Program.Get("Camera Top").transform;
		Frames("click=CameraIzquierda");
		Assert.True(target.forward.x > 0);
		Frames("click=CameraDerecha", "click=CameraDerecha");
		Assert.True(target.forward.x < 0);
		// After the switch the top camera, starting at height 40, is active, and one click is
		// expected to lower it to 39.
		Frames("click=CameraChange", "click=CameraDerecha");
		Assert.Equal(39, top.position.y, 3);
		// A hundred clicks each way are expected to reach the limits 80 and 15.
		for (int i = 0; i < 100; i++) Frames("click=CameraIzquierda");
		Assert.Equal(new Vector3(target.position.x, 80, target.position.z), top.position);
		for (int i = 0; i < 100; i++) Frames("click=CameraDerecha");
		Assert.Equal(15, top.position.y);
	}

	[Fact]
	public void FollowCamerasLookAtTheirTargets() {
		Transform target = Program.Get("TargetCamera").transform, main = Program.Get("Main Camera").transform, far = Program.Get("Camera Far").transform;
		// Turned 90 degrees about y, the target's forward becomes +x. SmoothFollow then aims at
		// (0, 1, 0) minus 10 along x plus 5 up, which is (-10, 6, 0).
		target.Rotate(0, 90, 0);
		// Each frame closes 6 percent of the gap, damping 3 times deltaTime 0.02. From about 14
		// units away, 200 frames leave far less than 0.1.
		for (int i = 0; i < 200; i++) Frames("");
		Assert.True((main.position - new Vector3(-10, 6, 0)).magnitude < 0.1f);
		Assert.True(main.forward.x > 0.8f);
		// Camera Far sits at (40, 20, 40) and the truck at the origin, 60 units apart, so dividing
		// by 60 turns the offset into a unit direction.
		Assert.True((far.forward - (Program.Get("Truck").transform.position - far.position) * (1 / 60.0f)).magnitude < 0.01f);
	}
}
