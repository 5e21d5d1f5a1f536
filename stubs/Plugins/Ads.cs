// Stand-in for the ad SDK plug-ins (Kiip, Chartboost, Flurry, Tapjoy, AppLovin). Not the SDKs' code.
// Each records its calls in `calls` ("Method arg, arg") and raises its events only when the host part
// says what the user did; none pays by itself.
using System;
using System.Collections.Generic;
using UnityEngine;

static class AdCalls {
	internal static void Add(List<string> calls, string method, params object[] args) {
		calls.Add(args.Length == 0 ? method : method + " " + string.Join(", ", args));
	}
}

public class Kiip {
	public class Content {
		public int quantity;
		public override string ToString() { return "Content quantity " + quantity; }
	}

	public static readonly List<string> calls = new List<string>();
	public static event Action onSaveMomentFinishedEvent;
	public static event Action<string> onSaveMomentFailedEvent;
	public static event Action<Content> onContentEvent;
	// Never raised by the stand-in.
	public static event Action sessionStartedEvent { add { } remove { } }
	public static event Action<string> sessionFailedToStartEvent { add { } remove { } }
	public static event Action<string> onSwarmEvent { add { } remove { } }
	public static event Action onShowNotificationEvent { add { } remove { } }
	public static event Action onClickNotificationEvent { add { } remove { } }
	public static event Action onDismissNotificationEvent { add { } remove { } }
	public static event Action onShowModalEvent { add { } remove { } }
	public static event Action onDismissModalEvent { add { } remove { } }
	public static event Action onShowPoptartEvent { add { } remove { } }
	public static event Action onDismissPoptartEvent { add { } remove { } }

	static Kiip() {
		Host.resetting += () => {
			calls.Clear();
			onSaveMomentFinishedEvent = null;
			onSaveMomentFailedEvent = null;
			onContentEvent = null;
		};
	}

	public static void saveMoment(string momentId) { AdCalls.Add(calls, "saveMoment", momentId); }

	// Host part: the saved moment was taken or refused, the user got a reward of some quantity.
	public static void MomentSaved() { onSaveMomentFinishedEvent?.Invoke(); }
	public static void MomentFailed(string error) { onSaveMomentFailedEvent?.Invoke(error); }
	public static void ContentReceived(int quantity) { onContentEvent?.Invoke(new Content { quantity = quantity }); }
}

public class Chartboost {
	public static readonly List<string> calls = new List<string>();
	static readonly List<string> showing = new List<string>();
	public static event Action<string, string> didFinishInterstitialEvent;

	static Chartboost() { Host.resetting += () => { calls.Clear(); showing.Clear(); didFinishInterstitialEvent = null; }; }

	public static void init(string appId, string appSignature, string androidAppId, string androidAppSignature, bool autoCache) {
		AdCalls.Add(calls, "init", appId, appSignature, androidAppId, androidAppSignature, autoCache);
	}
	public static void showInterstitial(string location) {
		AdCalls.Add(calls, "showInterstitial", location);
		showing.Add(location);
	}

	// Host part: the user closed or clicked the interstitial shown at that location
	// (didFinishInterstitialEvent("close"/"click", location)); false when none is showing there.
	public static bool UserClosed(string location) { return Finish("close", location); }
	public static bool UserClicked(string location) { return Finish("click", location); }
	static bool Finish(string how, string location) {
		if (!showing.Remove(location)) return false;
		didFinishInterstitialEvent?.Invoke(how, location);
		return true;
	}
}

public enum FlurryAdPlacement { FullScreen }

public class FlurryAndroid {
	public static readonly List<string> calls = new List<string>();
	static readonly HashSet<string> available = new HashSet<string>();

	static FlurryAndroid() { Host.resetting += () => { calls.Clear(); available.Clear(); }; }

	// Fetch and check answer in the next frame with adAvailableForSpaceEvent or adNotAvailableForSpaceEvent.
	public static void fetchAdsForSpace(string adSpace, FlurryAdPlacement adSize) {
		AdCalls.Add(calls, "fetchAdsForSpace", adSpace, adSize);
		Answer(adSpace);
	}
	public static void displayAd(string adSpace, FlurryAdPlacement adSize, long timeout) { AdCalls.Add(calls, "displayAd", adSpace, adSize, timeout); }
	public static void checkIfAdIsAvailable(string adSpace, FlurryAdPlacement adSize, long timeout) {
		AdCalls.Add(calls, "checkIfAdIsAvailable", adSpace, adSize, timeout);
		Answer(adSpace);
	}
	static void Answer(string adSpace) {
		bool yes = available.Contains(adSpace);
		Host.Later(() => FlurryAndroidManager.Answer(adSpace, yes));
	}

	// Host part: whether an ad is there for the space (none at first).
	public static void SetAdAvailable(string adSpace, bool isAvailable) {
		if (isAvailable) available.Add(adSpace);
		else available.Remove(adSpace);
	}
}

public class FlurryAndroidManager {
	public static event Action<string> adAvailableForSpaceEvent, adNotAvailableForSpaceEvent;

	static FlurryAndroidManager() { Host.resetting += () => adAvailableForSpaceEvent = adNotAvailableForSpaceEvent = null; }

	internal static void Answer(string adSpace, bool available) {
		(available ? adAvailableForSpaceEvent : adNotAvailableForSpaceEvent)?.Invoke(adSpace);
	}
}

// GetTapPoints and SpendTapPoints answer in the next frame by SendMessage("TapPointsLoaded", balance)
// and SendMessage("TapPointsSpent", amount) to the object named in SetCallbackHandler.
public class TapjoyPlugin {
	public static readonly List<string> calls = new List<string>();
	static string handler;
	static int balance;

	static TapjoyPlugin() { Host.resetting += () => { calls.Clear(); handler = null; balance = 0; }; }

	public static void EnableLogging(bool enable) { AdCalls.Add(calls, "EnableLogging", enable); }
	public static void SetCallbackHandler(string handlerName) { AdCalls.Add(calls, "SetCallbackHandler", handlerName); handler = handlerName; }
	public static void RequestTapjoyConnect(string appID, string secretKey) { AdCalls.Add(calls, "RequestTapjoyConnect", appID, secretKey); }
	public static void GetDisplayAd() { AdCalls.Add(calls, "GetDisplayAd"); }
	public static void ShowOffers() { AdCalls.Add(calls, "ShowOffers"); }
	public static void ActionComplete(string actionID) { AdCalls.Add(calls, "ActionComplete", actionID); }
	public static void GetTapPoints() {
		AdCalls.Add(calls, "GetTapPoints");
		Answer("TapPointsLoaded", balance);
	}
	// Spends only what the balance holds; otherwise nothing is spent and there is no answer.
	public static void SpendTapPoints(int points) {
		AdCalls.Add(calls, "SpendTapPoints", points);
		if (points <= 0 || points > balance) return;
		balance -= points;
		Answer("TapPointsSpent", points);
	}

	// Host part: the user earned points on the offer wall.
	public static void EarnTapPoints(int points) { balance += points; }

	static void Answer(string message, int amount) {
		string to = handler;
		Host.Later(() => {
			GameObject g = to == null ? null : GameObject.Find(to);
			if (g == null) Debug.LogWarning("Tapjoy: no callback object " + to);
			else g.SendMessage(message, amount.ToString());
		});
	}
}

public class AppLovin {
	public static readonly List<string> calls = new List<string>();

	static AppLovin() { Host.resetting += () => calls.Clear(); }

	public static void InitializeSdk() { AdCalls.Add(calls, "InitializeSdk"); }
	public static void ShowInterstitial() { AdCalls.Add(calls, "ShowInterstitial"); }
}
