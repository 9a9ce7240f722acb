/*
 * Assembles one analytics upload as JSON: ids at the root, and under "eventPack" the OS, the
 * mascot_price variant and an "events" array. Callers append events with CreateEvent and fill them
 * in through Event.Add. EventsPackRequest takes the pack's root node itself, not a copy, stamps
 * "sentTime" into it and serializes it.
 */
using System;
using SelbeDor.Configs;
using CrossPromoSimpleJSON;
using UnityEngine;

namespace SelbeDor.MicroAnalytics
{
    class EventsPack
    {
        private JSONNode rootNode = new JSONClass();
        private static string USER_ID_KEYWORD = "userId";
        private static string OS_KEYWORD = "operatingSystem";
        private static string GAME_ID_KEYWORD = "gameId";
        private static string APP_VERSION_KEYWORD = "appVersion";
        private static string SESSION_ID = "sessionId";
        private static string GUID_KEYWORD = "eventPackId";

        private static string EVENTS_PACK_KEYWORD = "eventPack";
        private static string EVENTS_KEYWORD = "events";

        private static string VARIANTS_KEYWORD = "variants";
        private static string MASCOT_PRICE_EXPERIMENT = "mascot_price";

        /// <summary>
        /// If Parse turns the input into null, the empty object from the field initializer stays in
        /// place.
        /// </summary>
        public EventsPack(string jsonData)
        {
            var newRoot = JSONNode.Parse(jsonData);
            if (newRoot != null)
            {
                rootNode = newRoot;
            }
        }

        public EventsPack(string userId, string gameId, string appVersion, string sessionId)
        {
            rootNode[USER_ID_KEYWORD] = userId;
            rootNode[GAME_ID_KEYWORD] = gameId;
            rootNode[APP_VERSION_KEYWORD] = appVersion;
            rootNode[SESSION_ID] = sessionId;
            rootNode[GUID_KEYWORD] = Guid.NewGuid().ToString();
            
            string operatingSystem = "Android";
            
            rootNode[EVENTS_PACK_KEYWORD][OS_KEYWORD] = operatingSystem;
            // The variant is read once, here, as text, so later changes to the experiment do not
            // alter this pack.
            rootNode[EVENTS_PACK_KEYWORD][VARIANTS_KEYWORD][MASCOT_PRICE_EXPERIMENT] = Singleton<MascotPriceExperiment>.Instance.Variation.ToString('-');
        }

        public string UserID
        {
            get
            {
                return (string)rootNode[USER_ID_KEYWORD];
            }
        }

        public string GameId
        {
            get
            {
                return (string)rootNode[GAME_ID_KEYWORD];
            }
        }

        public string AppVersion
        {
            get
            {
                return (string)rootNode[APP_VERSION_KEYWORD];
            }
        }

        public string SessionId
        {
            get
            {
                return (string)rootNode[SESSION_ID];
            }
        }

        public string GetJSON()
        {
            return rootNode.ToString();
        }

        /// <summary>
        /// Returns the live node, not a copy, so the writes EventsPackRequest makes change this
        /// pack.
        /// </summary>
        public JSONNode GetRoot()
        {
            return rootNode;
        }

        public int Length
        {
            get
            {
                // Counts the entries of eventPack.events, whether CreateEvent appended them or
                // they came from parsed JSON.
                return rootNode[EVENTS_PACK_KEYWORD][EVENTS_KEYWORD].AsArray.Count;
            }
        }

        public Event CreateEvent()
        {
            var e = new Event();
            // The array holds this same object, so Add calls the caller makes afterwards still
            // reach the pack's JSON.
            rootNode[EVENTS_PACK_KEYWORD][EVENTS_KEYWORD].AsArray.Add(e);
            return e;
        }
    }

    class Event : JSONClass
    {
        public Event()
        {
            // Stamps the creation time in UTC with seven fraction digits; T and Z are not format
            // specifiers, so they appear as literal characters.
            this["eventTime"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffffffZ");
        }

        /// <summary>
        /// Every value is stored as a string: bools as lowercase "true"/"false" instead of
        /// "True"/"False", and others through ToString, so Add("level", 3).Add("won", true) stores
        /// "3" and "true". A null value throws at GetType.
        /// </summary>
        public Event Add(string key, object value)
        {
            if (value.GetType() == typeof(bool))
            {
                this[key] = (bool)value ? "true" : "false";
            }
            else
            {
                this[key] = value.ToString();
            }
            return this;
        }
    }

    class EventsPackRequest
    {
        private JSONNode rootNode = new JSONClass();
        private static string SENT_TIME_KEYWORD = "sentTime";
        private static string EVENTS_PACK_KEYWORD = "eventPack";

        public EventsPackRequest(EventsPack eventsPack)
        {
            rootNode = eventsPack.GetRoot();
            // Writes into the shared pack root, so a second request built from the same pack
            // overwrites the first stamp.
            rootNode[SENT_TIME_KEYWORD] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffffffZ");
        }

        public string GetJSON()
        {
            return rootNode.ToString();
        }
    }
}
