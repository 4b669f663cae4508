/// <summary>
/// The two directions a CameraControl can be given in the level.
/// </summary>
public enum Directions { izquierda, derecha }
