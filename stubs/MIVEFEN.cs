// Stand-in for the maker's MIVEFEN library: app rater, session info and privacy popup.
using UnityEngine;

namespace MIVEFEN.Rater.Standard {
	// Non-generic holder, so the host's static reset clears the rater.
	static class RaterHolder {
		public static object Instance;
	}

	public class StandardRaterBase<T> where T : StandardRaterBase<T>, new() {
		public static T Instance { get { return (T)(RaterHolder.Instance ?? (RaterHolder.Instance = new T())); } }
		public bool IsOpen;
		bool ready;

		public void Init() {
			ready = true;
		}

		// A key is due until it has been shown once.
		public bool CanShow(string key) {
			return ready && PlayerPrefs.GetInt(key, 0) == 0;
		}

		public void Show(string key) {
			PlayerPrefs.SetInt(key, 1);
			IsOpen = true;
		}
	}
}

namespace MIVEFEN.Rater.Example {
	public class StandartAppRaterNew : MIVEFEN.Rater.Standard.StandardRaterBase<StandartAppRaterNew> {
		public static event System.Action OnCloseApprater;

		// The player's answer closes the prompt.
		public void Answer() {
			IsOpen = false;
			OnCloseApprater?.Invoke();
		}
	}
}

namespace MIVEFEN.Other.Info {
	public static class SessionInfo {
		public static int Session;
	}
}

namespace MIVEFEN.Ads {
	public class PrivacyPolicy : MonoBehaviour {
		public static event System.Action<PrivacyPolicy> onClosed;

		public void ShowPopup() {
			gameObject.SetActive(true);
		}

		public void Close() {
			gameObject.SetActive(false);
			onClosed?.Invoke(this);
		}
	}
}
