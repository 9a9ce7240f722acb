/*
 * Implements IMicroNative on Android by forwarding each call to a Java MicroNative object through
 * AndroidJavaObject; ClearAlarmAndInit creates that object, so it must be called before the other
 * two.
 */
using UnityEngine;

public class MicroProxyAndroid : IMicroNative
{
    private AndroidJavaObject microProxy;

    //interface method implementation
    public void ClearAlarmAndInit(string microUrl)
    {
        microProxy = new AndroidJavaObject("com.telrenex.microsupport.MicroNative");
        microProxy.Call("ClearAlarmAndInit", microUrl);
    }

    public void OnApplicationGoBackgroundFocus()
    {
        microProxy.Call("OnApplicationGoBackgroundFocus");
    }

    public void CachePackForUpload(string json, bool sendToServer)
    {
        microProxy.Call("CachePackForUpload", json, sendToServer);
    }
}
