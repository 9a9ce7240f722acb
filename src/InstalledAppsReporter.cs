/*
 * Checks once per install whether any package from appPackages is on the device. It logs one event
 * per recognised installed package, or a single none event when no check succeeds. Awake requests
 * all checks and then marks the run in PlayerPrefs. Results arrive through the
 * AndroidNativeUtility callback, which decrements a pending counter.
 */
using UnityEngine;

public class InstalledAppsReporter : MonoBehaviour {

	public string[] appPackages;
	private bool anyAppInstalled;

	string prefsKey="INSTALLED_APPS_REPORTER_WAS_RUNNED";

	/// <summary>
	/// Starts far above any real count so the none event cannot fire before Awake sets the real
	/// number of pending checks.
	/// </summary>
	int ammountToCheck=999999;

	void Awake(){
		if(!PlayerPrefs.HasKey(prefsKey)){
			// With an empty package list no checks are requested, so the none event is never
			// logged.
			ammountToCheck=appPackages.Length;
			AndroidNativeUtility.OnPackageCheckResult+= OnPackageCheckResult;
			foreach(string package in appPackages){
				AndroidNativeUtility.Instance.CheckIsPackageInstalled(package);
			}
			PlayerPrefs.SetInt(prefsKey,1);
		}
	}

	private void OnDestroy() {
		AndroidNativeUtility.OnPackageCheckResult -= OnPackageCheckResult;
	}
	
	void OnPackageCheckResult(AN_PackageCheckResult res) {
		if(res.IsSucceeded){
			Report(res.packageName);
		}
		ammountToCheck--;
		anyAppInstalled|=res.IsSucceeded;
		// Fires when the last result arrives and no check has succeeded.
		if(ammountToCheck==0 &&!anyAppInstalled){
			SelbeDor.Other.InstalledAppsReporter.None.LogEvent();
		}
	}

	void Report(string packageName){
		// Strips the shared package prefix so the remaining name can be matched; names not listed
		// below are logged as errors.
		string match=TrimStart(packageName,"com.telrenex.");
		if(match=="geometryrace"){
			SelbeDor.Other.InstalledAppsReporter.GeometryRace.LogEvent();
		}else if(match=="followtheline2"){
			SelbeDor.Other.InstalledAppsReporter.FTL2.LogEvent();
		}else if(match=="jumpbuddies"){
			SelbeDor.Other.InstalledAppsReporter.JumpBuddies.LogEvent();
		}else if(match=="driftychase"){
			SelbeDor.Other.InstalledAppsReporter.DriftyChase.LogEvent();
		}else{
			Debug.LogError("InstalledAppsReported - package name not found ! Failed report.");
		}
	}

	string TrimStart(string value, string toTrim){
		if (value.StartsWith (toTrim)){
			int index = toTrim.Length;
			return value.Substring (index);
		}
		else{
			return value;
		}
	}
}
