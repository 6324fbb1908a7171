// Stand-in for the push SDK's OneSignal class, not the SDK: only the two types that
// OneSignalPlatform names. Nothing in the project calls them, so they hold nothing.
public class OneSignal {
	public enum LOG_LEVEL { }

	public delegate void NotificationReceived ();
}
