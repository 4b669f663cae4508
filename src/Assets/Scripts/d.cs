/// <summary>
/// Holds the static pause flag that the GUI scripts check before handling input.
/// </summary>
[System.Serializable]
public class d {
	public static bool pause = false;
}
