// Stands in for Stan's Assets AndroidNativeUtility package check: no other app is installed, so every check answers "not installed".
using System;
using SA.Common.Models;

public class AN_PackageCheckResult : Result
{
	public string packageName;

	public AN_PackageCheckResult(string packageName, Error error) : base(error)
	{
		this.packageName = packageName;
	}
}

public class AndroidNativeUtility : SA.Common.Pattern.Singleton<AndroidNativeUtility>
{
	public static event Action<AN_PackageCheckResult> OnPackageCheckResult;

	public void CheckIsPackageInstalled(string packageName)
	{
		Answer(() => OnPackageCheckResult, new AN_PackageCheckResult(packageName, new Error(1, "Package not installed: " + packageName)));
	}
}
