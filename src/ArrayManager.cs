public static class ArrayManager {

	/// <summary>
	/// True when value is already in array.
	/// </summary>
	public static bool CheckRepeatArray(int[] array, int value) {
		return System.Array.IndexOf(array, value) >= 0;
	}
}
