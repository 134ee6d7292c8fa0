/*
 * Reports whether the engine sees any network route, carrier or local.
 */
using UnityEngine;

public static class Device {
	public static bool IsConnected () {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
