using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action on an object after a delay; Cancel drops the object's waiting actions.
/// </summary>
public class Timer : MonoBehaviour {

	public static void SetDelay(GameObject owner, Action<object[]> action, float seconds, params object[] args) {
		Timer timer = owner.AddComponent<Timer>();
		timer.StartCoroutine(timer.Wait(action, seconds, args));
	}

	public static void Cancel(GameObject owner) {
		foreach(Timer timer in owner.GetComponents<Timer>()) {
			timer.StopAllCoroutines();
			Destroy(timer);
		}
	}

	IEnumerator Wait(Action<object[]> action, float seconds, object[] args) {
		yield return new WaitForSeconds(seconds);
		Destroy(this);
		action(args);
	}
}
