/*
 * Asks the native iOS side to show the app-review prompt, and does nothing on other platforms or
 * in the editor.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class NativeReviewRequest
{
    #region External

    [DllImport("__Internal")]
    private static extern void requestReview();

    #endregion

    #region Public methods

    public static void RequestReview()
    {
        if (PlatformRecognition.IsIOSMobile && !PlatformRecognition.IsEditor )
            requestReview();        
    }

    #endregion
}
