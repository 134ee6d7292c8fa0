/*
 * Lets a coroutine be started from a delegate, which is called to get the iterator.
 */
using UnityEngine;
using System.Collections;

public static class MonoBehExtensions {
	public delegate IEnumerator CoroutineTask();

	public static Coroutine StartCoroutine (this MonoBehaviour behaviour, CoroutineTask task) {
		return behaviour.StartCoroutine(task());
	}
}
