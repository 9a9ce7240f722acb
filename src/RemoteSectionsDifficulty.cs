/*
 * Parses the remote assignment of sections to difficulties into a flat list of section and
 * difficulty pairs. Groups are separated by ';'. Each group is a difficulty name, ':' and a
 * ','-separated list of section numbers. Each number becomes a SectionName through the section_{0}
 * format.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class RemoteSectionsDifficulty : RemoteData<List<RemoteSectionsDifficulty.RemoteSectionInfo>>
{

    private const string SECTION_NAME_FORMAT = "section_{0}";

    public RemoteSectionsDifficulty() : base(GTMParameters.SectionsDifficulty)
    {
    }

    protected override void ParseRemoteData(string data)
    {
        IsValid = true;
        Data = new List<RemoteSectionInfo>();
        data = data.TrimEnd(';');
        string[] difficulties = data.Split(';');
        foreach (string diff in difficulties)
        {
            try
            {
                string[] diffData = diff.Split(':');
                SectionDifficulty difficulty = (SectionDifficulty)Enum.Parse(typeof(SectionDifficulty), diffData[0]);
                // Example: a group of the form name:3,7 adds section_3 and section_7, both with
                // that difficulty.
                string[] sectionIDs = diffData[1].Split(',');
           
                foreach (string id in sectionIDs)
                {
                    SectionName sectionName = (SectionName)Enum.Parse(typeof(SectionName), string.Format(SECTION_NAME_FORMAT, id));
                    Data.Add(new RemoteSectionInfo(sectionName, difficulty));
                }
            }
            catch (Exception)
            {
                // A bad group or section number only logs, and IsValid stays true. Sections of the
                // same group added before the failure remain, and the rest of that group is
                // skipped.
                Debug.LogError("Error when parsing one of diffiluty in remote difficulties!");
            }
        }
    }

    [Serializable]
    public class RemoteSectionInfo
    {
        public SectionName sectionName;
        public SectionDifficulty difficulty;

        public RemoteSectionInfo(SectionName sectionName, SectionDifficulty difficulty)
        {
            this.sectionName = sectionName;
            this.difficulty = difficulty;
        }
    }
}
