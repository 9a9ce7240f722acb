/*
 * Takes a URL to clear alarms and initialize, a background-focus hook, and JSON to cache for
 * upload.
 */
using UnityEngine;

public interface IMicroNative{
	void ClearAlarmAndInit( string microUrl );
	void OnApplicationGoBackgroundFocus();
	void CachePackForUpload( string json, bool sendToServer );
}
