// Stand-ins for the Facebook, AdWords and remarketing plugins: each keeps what it was sent.
using UnityEngine;
using System.Collections.Generic;

public static class FacebookUnity {
	public static bool RunFromFaceBook;
	public static int RewardNormal;
	public static int RewardGold;
}

public static class AdWordsPlugin {
	public static List<(string conversionId, string label, string value, bool repeatable)> Sent = new List<(string, string, string, bool)>();

	public static void ReportConversion(string conversionId, string label, string value, bool repeatable) {
		Sent.Add((conversionId, label, value, repeatable));
	}
}

public static class RemarketingManager {
	public static List<string> Sent = new List<string>();

	public static void SendPurchaseEvent(string value) {
		Sent.Add(value);
	}
}

namespace Prime31 {
	public static class FacebookAndroid {
		public static List<(double amount, string currency)> Sent = new List<(double, string)>();

		/// <summary>
		/// Only appends to Sent here; the Prime31 plugin sends the purchase to Facebook as an app
		/// event.
		/// </summary>
		public static void logPurchaseEvent(double amount, string currency) {
			Sent.Add((amount, currency));
		}
	}
}

namespace P31RestKit {
	static class Placeholder {
	}
}

namespace SimpleJSON {
	static class Placeholder {
	}
}
