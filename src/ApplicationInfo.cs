using UnityEngine;

/// <summary>
/// The name and version that the licence server is told at sign-in.
/// </summary>
public static class ApplicationInfo {
	public static string AppName { get { return Application.productName; } }
	public static string AppVersion = "1.0";
}
