using System;
using UnityEngine;

public static class ComponentExt {

	/// <summary>
	/// Places Thai tone marks for display, as SetString does for its text.
	/// </summary>
	public static string SetThai(this string str) {
		return SetString.setThai(str);
	}

	/// <summary>
	/// Switches every collider below go on or off, except those on objects with one of the
	/// except names.
	/// </summary>
	public static void SetActiveCollider(this GameObject go, bool on, params string[] except) {
		foreach(Collider c in go.GetComponentsInChildren<Collider>(true)) {
			if(Array.IndexOf(except, c.name) < 0) c.enabled = on;
		}
	}
}
