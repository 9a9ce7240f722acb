using System.Collections.Generic;
using UnityEngine;
using System;

namespace SelbeDor.MicroAnalytics
{
    internal class MicroAnalytics : Singleton<MicroAnalytics>
    {
        [SerializeField]
        private bool isDebugMode;
        //private fields
        private int currentPackId;
        private int firstPackId = 1;
        private int eventsBeforeSavingToDisk = 3;
        private EventsPack currentEventsPack;
        private DateTime lastTimeEventsSent;
        //ids
        private string userID;
        private string gameBundleID;
        private string appVersion;
        private string sessionID;
        //other fields
        private static bool isOptOut = false;
        private static string FIRST_PACK_ID = "MICROANALYTICS_FIRST_PACK_ID";
        private static string CURRENT_PACK_ID = "MICROANALYTICS_CURRENT_PACK_ID";
        private static string PACK_CONTENTS_PREFIX = "MICROANALYTICS_PACK_";
        private static string USER_ID_KEY = "MICROANALYTICS_USER_ID";

        //methods
        protected override void Awakened()
        {
            firstPackId = PlayerPrefs.GetInt(FIRST_PACK_ID, 1);
            currentPackId = PlayerPrefs.GetInt(CURRENT_PACK_ID, 0);
            gameBundleID = Application.identifier;
            appVersion = Application.version;
            sessionID = Guid.NewGuid().ToString();
            lastTimeEventsSent = DateTime.UtcNow;
            userID = isDebugMode ? "TEST_USER" : PlayerPrefs.GetString(USER_ID_KEY, string.Empty);
            if (userID.Equals(string.Empty))
            {
                userID = CommonMethods.GetUserID();
                PlayerPrefs.SetString(USER_ID_KEY, userID);
            }
            CreateNewEventsPack();
        }

        private void Update()
        {
            if (IsTimeToPushEvents() || currentEventsPack.SessionId != sessionID)
            {
                PushAllEvents();
            }
        }

        private bool IsTimeToPushEvents()
        {
            return (DateTime.UtcNow - lastTimeEventsSent).TotalSeconds >= GTMParameters.MicroAnalyticsSendTimeSpan;
        }

        private void CreateNewEventsPack()
        {
            lastTimeEventsSent = DateTime.UtcNow;
            currentEventsPack = new EventsPack(userID, gameBundleID, appVersion, sessionID);
            currentPackId++;
            PlayerPrefs.SetInt(CURRENT_PACK_ID, currentPackId);
            Save();
        }

        private static Event CreateEvent(string category, string action, string label)
        {
            Event createdEvent = Instance.CreateEventImpl();
            createdEvent.Add("category", category);
            createdEvent.Add("action", action);
            createdEvent.Add("label", label);
            return createdEvent;
        }

        private static Event CreateEvent(string category, string action, string label, Dictionary<string, object> dictionary)
        {
            Event createdEvent = CreateEvent(category, action, label);
            if (dictionary != null)
            {
                foreach (var item in dictionary)
                {
                    createdEvent.Add(item.Key, item.Value);
                }
            }
            return createdEvent;
        }

        private static Event CreateEvent(string category, string action, string label, float value, Dictionary<string, object> dictionary)
        {
            Event createdEvent = CreateEvent(category, action, label, dictionary);
            createdEvent.Add("value", value);
            return createdEvent;
        }

        public static void LogEvent(string category, string action, string label, Dictionary<string, object> dictionary = null)
        {
            if (isOptOut)
            {
                return;
            }
            CreateEvent(category, action, label, dictionary);
            Instance.Save();
        }

        public static void LogEvent(string category, string action, string label, float value, Dictionary<string, object> dictionary = null)
        {
            if (isOptOut)
            {
                return;
            }
            CreateEvent(category, action, label, value, dictionary);
            Instance.Save();
        }


        //Events without labels
        private static Event CreateEvent(string category, string action)
        {
            Event createdEvent = Instance.CreateEventImpl();
            createdEvent.Add("category", category);
            createdEvent.Add("action", action);
            return createdEvent;
        }

        private static Event CreateEvent(string category, string action, Dictionary<string, object> dictionary)
        {
            Event createdEvent = CreateEvent(category, action);
            if (dictionary != null)
            {
                foreach (var item in dictionary)
                {
                    createdEvent.Add(item.Key, item.Value);
                }
            }
            return createdEvent;
        }

        public static void LogEvent(string category, string action, Dictionary<string, object> dictionary = null)
        {
            if (isOptOut)
            {
                return;
            }
            CreateEvent(category, action, dictionary);
            Instance.Save();
        }

        public static void PushAllEvents()
        {
            if (Instance.currentEventsPack != null && Instance.currentEventsPack.Length > 0)
            {
                Instance.CreateNewEventsPack();
            }
        }

        public static void SetOptOut(bool isOptedOut)
        {
            isOptOut = isOptedOut;
        }

        private Event CreateEventImpl()
        {
            return currentEventsPack.CreateEvent();
        }

        //pipes
        public void Save()
        {
            PlayerPrefs.SetString(PACK_CONTENTS_PREFIX + currentPackId, currentEventsPack.GetJSON());
        }

        public EventsPack GetPackToUpload()
        {
            if (firstPackId < currentPackId && !isOptOut)
            {
                string packJSON = PlayerPrefs.GetString(PACK_CONTENTS_PREFIX + firstPackId, string.Empty);
                EventsPack pack = new EventsPack(packJSON);
                if (pack.Length > 0)
                {
                    return pack;
                }
                else//this should not happen, but just in case
                {
                    firstPackId++;
                    PlayerPrefs.SetInt(FIRST_PACK_ID, firstPackId);
                    PlayerPrefs.DeleteKey(PACK_CONTENTS_PREFIX + (firstPackId - 1));
                    #if UNITY_EDITOR
                    Debug.LogError("microanalytics. packJSON has length == 0! Skipping it");
                    #endif
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        public int GetNumberOfWaitingPacks()
        {
            return currentPackId - firstPackId;
        }

        public void ConfirmPackUploaded()
        {
            if (firstPackId < currentPackId)
            {
                firstPackId++;
                PlayerPrefs.SetInt(FIRST_PACK_ID, firstPackId);
                PlayerPrefs.DeleteKey(PACK_CONTENTS_PREFIX + (firstPackId - 1));
                #if UNITY_EDITOR
                Debug.LogWarning("microanalytics. Pack ID " + (firstPackId - 1) + " was confirmed uploaded; cleaning key = " + PACK_CONTENTS_PREFIX + (firstPackId - 1) + ". firstPackId = " + firstPackId + " currentPackId = " + currentPackId);
                #endif
            }
            else
            {
                #if UNITY_EDITOR
                Debug.LogError("microanalytics. firstPackId >= currentPackId " + firstPackId + " " + currentPackId);
                #endif
            }
        }
    }
}
