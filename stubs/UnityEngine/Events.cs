// Stands in for Unity's UnityEngine.Events: UnityEvent with runtime listeners (AddListener/Invoke).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        // Calls every listener added so far, in order; listeners added during the call wait for the next one.
        public void Invoke()
        {
            foreach (var call in calls.ToArray())
                call();
        }
    }
}
