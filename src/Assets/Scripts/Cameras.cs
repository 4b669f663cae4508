/// <summary>
/// The two views CameraChangeButton toggles between and reports as currentCamera.
/// </summary>
public enum Cameras { normal, top }
