/*
 * Moves analytics event packs from the MicroAnalytics component on the same object toward the
 * server. On devices, Awake picks a native proxy by platform and Start initializes it with the
 * configured URL; a coroutine then hands one pack per second to the native side. In the editor, a
 * coroutine uploads packs itself with HTTP PUT and retries failures with doubling waits. Pausing
 * and BeforeQuit push all pending events and pass one more pack on for background sending. Both
 * paths take packs with GetPackToUpload and remove them with ConfirmPackUploaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using SelbeDor.Configs;
using CrossPromoSimpleJSON;

namespace SelbeDor.MicroAnalytics
{
    class EventUploader : MonoBehaviour
    {
        private static long RESPONSE_OK = 200;
        private static long RESPONSE_BAD_REQUEST = 400;

        private MicroAnalytics microAnalytics;

        private float TIMEOUT = 60;
        private string analyticsUrl = "https://microanalytics.example/events";

        private EventsPack packCurrentlyUploaded = null;
        private UnityWebRequest requestInProgress = null;
        private float uploadStartTime = 0;
        /// <summary>
        /// Read from configuration in Awake; when false, neither coroutine starts and BeforeQuit
        /// returns at once.
        /// </summary>
        private bool isEnabled = true;
        private IMicroNative microNative;
        /// <summary>
        /// Set only on devices after the native proxy is initialized, so OnApplicationPause does
        /// nothing in the editor.
        /// </summary>
        private bool initiliazed = false;

        void Awake()
        {
            if (PlatformRecognition.IsIOSMobile)
            {
                microNative = new MicroProxyIOS();
            }
            else
            {
                microNative = new MicroProxyAndroid();

            }
            isEnabled = GTMParameters.IsMicroAnalyticsEnabled;
            analyticsUrl = GTMParameters.MicroAnalyticsURL;
            microAnalytics = this.transform.GetComponent<MicroAnalytics>();
        }

        void Start()
        {
            if (isEnabled)
            {
                if (!PlatformRecognition.IsEditor)
                {
                    microNative.ClearAlarmAndInit(analyticsUrl);
                    initiliazed = true;
                    StartCoroutine(NativeUploadPack());
                }
                else
                {
                    StartCoroutine(UploadMicroAnalyticsPack());
                }
            }
        }

        void OnApplicationPause(bool pause)
        {
            if (isEnabled && initiliazed)
            {
                if (pause)
                {
                    MicroAnalytics.PushAllEvents();
                    TrySendPacket(true);
                    microNative.OnApplicationGoBackgroundFocus();
                }
                else
                {
                    microNative.ClearAlarmAndInit(analyticsUrl);
                }
            }
        }

        public void BeforeQuit()
        {
            if (!isEnabled)
            {
                return;
            }
            MicroAnalytics.PushAllEvents();
            TrySendPacket(true);
            
            if (!PlatformRecognition.IsEditor)
            {
                microNative.OnApplicationGoBackgroundFocus();
            }
        }

        void TrySendPacket(bool willSendInBG = false)
        {
            var packToUpload = microAnalytics.GetPackToUpload();

            if (packToUpload != null)
            {
                if (!PlatformRecognition.IsEditor)
                {
                    var request = new EventsPackRequest(packToUpload);
                    // The second argument is true from the per-second loop and false from pause or
                    // quit, where willSendInBG is true.
                    microNative.CachePackForUpload(request.GetJSON(), !willSendInBG);
                }
                else
                {
                    Debug.Log(packToUpload.GetJSON());
                }

                // The pack is confirmed as soon as it is handed to the native side (or logged in
                // the editor), without waiting for any server reply.
                microAnalytics.ConfirmPackUploaded();
            }
        }

        private IEnumerator UploadMicroAnalyticsPack()
        {
            int serverRetryWait = 10;

            while (true)
            { 
                packCurrentlyUploaded = microAnalytics.GetPackToUpload();
                if (packCurrentlyUploaded != null)
                {
                    // When disabled or when too many packs are waiting, the pack is confirmed
                    // without being sent.
                    if (isEnabled && microAnalytics.GetNumberOfWaitingPacks() < GTMParameters.MicroAnalyticsPacksLimit)
                    {
                        var request = new EventsPackRequest(packCurrentlyUploaded);
                        var postData = request.GetJSON();
                        using (var www = UnityWebRequest.Put(analyticsUrl, postData))
                        {
                            www.SetRequestHeader("Content-Type", "application/json");
                            requestInProgress = www;
                            uploadStartTime = Time.time;
                            yield return www.Send();
                            requestInProgress = null;
                            // Any status other than 200 counts as failure, except 400 and 409,
                            // which are logged as rejected or duplicated and then confirmed so the
                            // same pack is not sent again.
                            bool isError = www.isError || www.responseCode != RESPONSE_OK;
                            
                            if (isError)
                            {
                                if (www.responseCode == RESPONSE_BAD_REQUEST)
                                {
                                    Debug.LogWarning("MicroAnalytics packet rejected");
                                    isError = false;
                                }
                                else if (www.responseCode == 409)
                                {
                                    Debug.LogWarning("MicroAnalytics packet duplicated");
                                    isError = false;
                                }
                            }

                            if (isError)
                            {
                                Debug.Log(www.error);
                                // A failed pack stays queued and is retried after this wait, which
                                // doubles each time (10, 20, 40 seconds…), plus the one-second
                                // loop delay; a success resets it to 10.
                                yield return new WaitForSeconds(serverRetryWait);
                                serverRetryWait *= 2;
                            }
                            else
                            {
                                microAnalytics.ConfirmPackUploaded();
                                serverRetryWait = 10;
                            }
                        }
                    }
                    else
                    {
                        microAnalytics.ConfirmPackUploaded();
                    }
                }

                yield return new WaitForSeconds(1);
            }
        }

        IEnumerator NativeUploadPack()
        {
           while (true)
            {
                // Hands at most one pack per second to the native side.
                yield return CommonMethods.WaitForUnscaledSeconds(1.0f);
                TrySendPacket();
            }
           
        }
    }

}
