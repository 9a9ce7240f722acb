/*
 * Describes a subset of player states with a true array and a false array that together should
 * cover PlayerState. The constructor builds a lookup from both and checks that together they name
 * each enum value once. A repeated state logs a duplicate error. A count differing from the number
 * of enum names pauses the editor and logs a missing-state error. Contains searches only the true
 * array.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class PlayerCollectiveState
{
    private PlayerState[] trueStates;
    private PlayerState[] falseStates;

    public PlayerCollectiveState(PlayerState[] trueStates, PlayerState[] falseStates)
    {
        this.trueStates = trueStates;
        this.falseStates = falseStates;
        CheckIfIsCorrect(trueStates, falseStates);
    }

    private void CheckIfIsCorrect(PlayerState[] trueStates, PlayerState[] falseStates)
    {
        Dictionary<PlayerState, bool> dict = FillDictionary(trueStates, falseStates);
        // Duplicates are dropped before counting, so listing 10 of 11 states plus one repeat still
        // fails this check.
        if (dict.Count != Enum.GetNames(typeof(PlayerState)).Length)
        {
            Debug.Break();
            Debug.LogError("PlayerCollectiveState. Missing state!");
        }
    }

    private Dictionary<PlayerState, bool> FillDictionary(PlayerState[] trueStates, PlayerState[] falseStates)
    {
        Dictionary<PlayerState, bool> dict = new Dictionary<PlayerState, bool>();
        foreach (var state in trueStates)
        {
            if (!dict.ContainsKey(state))
            {
                dict.Add(state, true);
            }
            else
            {
                Debug.LogError("PlayerCollectiveState. Duplicate state!");
            }
        }
        foreach (var state in falseStates)
        {
            if (!dict.ContainsKey(state))
            {
                dict.Add(state, false);
            }
            else
            {
                Debug.LogError("PlayerCollectiveState. Duplicate state!");
            }
        }
        return dict;
    }

    public bool Contains(PlayerState state)
    {
        return trueStates.Contains(state);
    }
}
