/*
 * Each test drives a loaded level through Frames, whose arguments are strings of space-separated
 * commands such as speed=, click=, touch=, enter=, exit= and hit=, then checks truck, light,
 * camera and level state. Later assertions rely on the commands that ran earlier in the same test.
 */
using UnityEngine;
using Xunit;

public class RuleTests : Play {
	[Fact]
	public void SpeedCapsTheTorqueForwardAndInReverse() {
		// Zero torque at speed 7 means the forward cap is below 7.
		Frames("speed=7 w");
		Assert.Equal(0, Truck.MiddleLeftWheel.motorTorque);
		// Once the lever is clicked, speed 4 already gives zero torque, so the reverse cap is at
		// or below 4.
		Frames("speed=4 click=Palanca", "w");
		Assert.Equal(0, Truck.MiddleLeftWheel.motorTorque);
	}

	[Fact]
	public void ShiftingTakesTheLowestGearUnderTheLimitAndKeepsItWhenNoneFits() {
		Frames("rpm=1200");
		Assert.Equal(2, Truck.CurrentGear);
		// No gear fits rpm 100, so gear 2 stays.
		Frames("rpm=100");
		Assert.Equal(2, Truck.CurrentGear);
	}

	[Fact]
	public void MobilePlatformsTakeTouchesNotTheMouse() {
		Application.platform = RuntimePlatform.Android;
		// On Android the clicks do nothing, and so do touches in the Stationary and Moved phases.
		Frames("click=Acelerador click=Palanca", "touch=Palanca:Stationary touch=BotonLuz:Moved");
		Assert.Equal(0, Truck.MiddleLeftWheel.motorTorque);
		Assert.False(Truck.palancaCambios.palancaReversa || Program.Get("Luz").activeSelf);
		Frames("touch=Acelerador:Stationary touch=Palanca touch=BotonLuz axis=Horizontal:1 touch=Volante");
		// The Palanca touch engaged reverse, so the torque is negative: -230 / 4.31 ≈ -53.36.
		Assert.Equal(-230 / 4.31f, Truck.MiddleLeftWheel.motorTorque);
		Assert.True(Program.Get("Luz").activeSelf);
		// Steering stays at zero to three decimals despite the axis input and the Volante touch.
		Assert.Equal(0, Truck.FrontLeftWheel.steerAngle, 3);
	}

	[Fact]
	public void APausedGameIgnoresInput() {
		Frames("enter=EngancheAcoplado");
		// Pausing after entering the hitch zone leaves the hitch button available to click.
		d.pause = true;
		Frames("w axis=Horizontal:1 click=Palanca", "click=BotonLuz", "click=CameraChange", "click=BotonEnganche");
		Assert.Equal(0, Truck.MiddleLeftWheel.motorTorque + Truck.FrontLeftWheel.steerAngle);
		Assert.False(Truck.palancaCambios.palancaReversa || Program.Get("Luz").activeSelf || Truck.AttachedTrailer);
		Assert.Equal(Cameras.normal, Get<CameraChangeButton>("CameraChange").currentCamera);
	}

	[Fact]
	public void TheShadowGoesOnlyOnTheGpusNamed() {
		foreach (string gpu in new[] { "OpenGL ES 2.0/Tegra 3", "OpenGL 2.1/Adreno", "Direct3D 9/Adreno" }) {
			// Each entry splits at '/' into the device version and the device name.
			SystemInfo.graphicsDeviceVersion = gpu.Split('/')[0];
			SystemInfo.graphicsDeviceName = gpu.Split('/')[1];
			Program.Load("level_1");
			Frames("");
			Assert.Equal(!gpu.StartsWith("Direct3D"), (bool)Program.Get("Shadow"));
		}
	}

	[Fact]
	public void TheGroundTheBridgeAndTheTrailerAreNoCrashAndACrashCountsOnce() {
		// Luz is retagged, so it is exempt by its tag, not its name.
		Program.Get("Luz").tag = "Ground";
		Frames("hit=Ground hit=Puente hit=Trailer hit=Subida hit=Acoplado hit=EngancheAcoplado hit=Luz");
		Assert.False(LevelManager.gameEnded);
		Assert.Empty(AudioSource.played);
		Frames("hit=Wall hit=Rock");
		// Two crash hits play only one sound.
		Assert.Single(AudioSource.played);
	}

	[Fact]
	public void NoWinWhileMovingOrWithoutTheRequiredTrailer() {
		// Reaching the win point without the trailer, and later at speed 0.5 with it, both end no
		// game.
		Frames("enter=WinPoint", "enter=EngancheAcoplado", "click=BotonEnganche", "speed=0.5 enter=WinPoint");
		Assert.False(LevelManager.gameEnded);
		Program.Load("level_3");
		Get<LevelManager>("LevelManager").requireTrailerToWin = false;
		Frames("enter=WinPoint");
		Assert.Equal(4, LevelManager.nextLevel);
	}

	[Fact]
	public void TheHitchButtonActsOnlyWhileShownAndNearTheTrailer() {
		Frames("click=BotonEnganche");
		Assert.False(Truck.AttachedTrailer);
		Frames("enter=EngancheAcoplado", "click=BotonEnganche", "exit=EngancheAcoplado");
		Assert.True(Get<GUITexture>("BotonEnganche").enabled);
		// After leaving the zone, clicks on the still-enabled button attach nothing.
		Frames("click=BotonEnganche", "click=BotonEnganche");
		Assert.False(Truck.AttachedTrailer);
	}
}
