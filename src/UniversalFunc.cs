/// <summary>
/// Tells whether the array holds the value, using Array.IndexOf equality.
/// </summary>
public class UniversalFunc {

	public static bool isExist (string value, string[] array)
	{
		return System.Array.IndexOf (array, value) >= 0;
	}
}
