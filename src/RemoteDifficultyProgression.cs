/*
 * Parses the remote difficulty progression string into steps, each pairing a section difficulty
 * with a score range. Steps are separated by ';' and the fields within a step by '-', in the order
 * given by DifficultyProgressionFields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RemoteDifficultyProgression : RemoteData<List<DifficultyProgression.DifficultyProgressionStep>>
{
    /// <summary>
    /// Field positions within one step; each enum value is used as an array index.
    /// </summary>
    private enum DifficultyProgressionFields
    {
        Difficulty,
        FromScore,
        ToScore,
    }

    public RemoteDifficultyProgression() : base(GTMParameters.ProgressionDifficultyRanges)
    {
    }

    protected override void ParseRemoteData(string data)
    {
        IsValid = true;
        Data = new List<DifficultyProgression.DifficultyProgressionStep>();
        // A trailing ';' gives an empty last step, which fails to parse and clears IsValid.
        string[] allDifficultySteps = data.Split(';');
        foreach (string stepData in allDifficultySteps)
        {
            try
            {
                // Example: a step of the form name-0-150 gives fromScore 0 and toScore 150. A
                // missing field throws and is caught below, and extra fields are ignored. Because
                // '-' separates fields, negative scores cannot be written.
                string[] stepFieldsData = stepData.Split('-');
                DifficultyProgression.DifficultyProgressionStep newStepData = new DifficultyProgression.DifficultyProgressionStep()
                {
                    difficulty = (SectionDifficulty)Enum.Parse(typeof(SectionDifficulty), stepFieldsData[(int)DifficultyProgressionFields.Difficulty]),
                    fromScore = Int32.Parse(stepFieldsData[(int)DifficultyProgressionFields.FromScore]),
                    toScore = Int32.Parse(stepFieldsData[(int)DifficultyProgressionFields.ToScore])
                };
                Data.Add(newStepData);
            }
            catch (Exception)
            {
                Debug.LogError("Error when parsing remote difficulty progression!");
                // Steps that did parse stay in Data even though the whole result is now marked
                // invalid.
                IsValid = false;
            }
        }
    }
}
