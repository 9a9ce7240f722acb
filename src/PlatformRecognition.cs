/*
 * Static checks of the running platform and screen size, read fresh from Unity on every access.
 * IsIOSMobile and IsAndroidDevice compare Application.platform alone.
 */
using UnityEngine;

public static class PlatformRecognition
{
    public static bool IsEditor
    {
        get { return Application.isEditor; }
    }

    /// <summary>
    /// An iPhone X screen: 1125 x 2436 pixels in either orientation.
    /// </summary>
    public static bool IsIPhoneX
    {
        get
        {
            // Exact pixel match only, so any other current resolution reads as false.
            return (Screen.width == 1125 && Screen.height == 2436) || (Screen.width == 2436 && Screen.height == 1125);
        }
    }

    public static bool IsIOSMobile
    {
        get { return Application.platform == RuntimePlatform.IPhonePlayer; }
    }

    public static bool IsAndroidDevice
    {
        get { return Application.platform == RuntimePlatform.Android; }
    }
}
