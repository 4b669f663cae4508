/*
 * Base for the gameplay tests. xUnit builds a new instance per test, so the constructor resets the
 * shared statics and reloads the scene each time. Parallel runs are off because every test shares
 * those statics.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts in level_1 on the desktop.
public abstract class Play {
	protected Play() {
		Application.platform = RuntimePlatform.LinuxPlayer;
		SystemInfo.graphicsDeviceVersion = "OpenGL 2.1";
		SystemInfo.graphicsDeviceName = "";
		d.pause = LevelManager.gameEnded = false;
		Program.Load("level_1");
	}

	protected static void Frames(params string[] lines) {
		foreach (string line in lines) Program.Frame(line);
	}

	protected static T Get<T>(string name) where T : Component {
		return Program.Get(name).GetComponent<T>();
	}

	protected static CamionManejo Truck { get { return Get<CamionManejo>("Truck"); } }
}
