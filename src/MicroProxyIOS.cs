/*
 * Satisfies IMicroNative on iOS with empty methods, so every call returns without doing anything.
 */
using UnityEngine;

public class MicroProxyIOS : IMicroNative
{
    //interface method implementation
    public void ClearAlarmAndInit(string microUrl)
    {

    }

    public void OnApplicationGoBackgroundFocus()
    {

    }

    public void CachePackForUpload(string json, bool sendToServer)
    {

    }
}
