/*
 * Fills the sibling GoogleTagEditorMode's editorValues list with key/value pairs read from its
 * jsonFile. Reload must run first, because it is the only place that fetches that component.
 * LoadJSON then clears the list and walks every entry of containerVersion.variable, sending each
 * to a loader chosen by its type code; every other type is skipped. Two fixed entries are appended
 * last.
 */
using UnityEngine;
using CrossPromoSimpleJSON;
using UnityEngine.UI;
using System.Text.RegularExpressions;

/// <summary>
/// Makes sure the GetComponent call in Reload finds a GoogleTagEditorMode.
/// </summary>
[RequireComponent(typeof(GoogleTagEditorMode))]
public class GTMLoaderJSON : MonoBehaviour
{
    // A comma followed by an even number of quotes, so not inside a quoted value.
    private static readonly Regex CommaOutsideQuotes = new Regex(",(?=(?:[^']*'[^']*')*[^']*$)");

    /// <summary>
    /// Assigned only in Reload, so every loader depends on Reload having run first.
    /// </summary>
    private GoogleTagEditorMode GTM;

    public void Reload()
    {
        GTM = GetComponent<GoogleTagEditorMode>();
        LoadJSON();
        AddBultInVariables();
    }

    private void LoadJSON()
    {
        // Clearing first keeps repeated Reload calls from piling up duplicates. If the file is
        // missing or empty, the list stays empty, but Reload still appends the built-in entries.
        GTM.editorValues.Clear();

        if (GTM.jsonFile == null || GTM.jsonFile.text.Length < 1)
        {
            Debug.LogError("JSON file doesn't exist or it's empty");
            return;
        }

        JSONNode root = JSON.Parse(GTM.jsonFile.text);
        JSONNode macros = root["containerVersion"]["variable"];

        //raw variables and experiments
        for (int i = 0; i < macros.Count; i++)
        {
            // "c" entries hold one value, "gae" entries hold experiment variations, and "vc"
            // entries hold a map of pairs.
            if (macros[i]["type"].Value == "c")
                LoadVariable(macros[i]);

            else if (macros[i]["type"].Value == "gae")
                LoadExperiment(macros[i]);

            else if (macros[i]["type"].Value == "vc")
                LoadValueCollection(macros[i]);

        }

    }

    private void LoadVariable(JSONNode node)
    {
        GoogleTagEditorMode.Value temp = new GoogleTagEditorMode.Value();
        temp.key = node["name"].Value;
        // Only the first parameter's value is taken.
        temp.value = node["parameter"][0]["value"].Value;
        GTM.editorValues.Add(temp);
    }

    private void LoadValueCollection(JSONNode node)
    {
        string input = node["parameter"][0]["value"].Value;
        input = input.Replace("\n", string.Empty);
        // For example, {'a':'1, 2','b':'3'} splits only at the comma between the pairs, giving
        // {'a':'1, 2' and 'b':'3'}.
        string[] values = CommaOutsideQuotes.Split(input);

        for (int j = 0; j < values.Length; j++)
        {
            values[j] = values[j].Trim(new char[] { ' ', '{', '}' });
            // The limit of 2 keeps colons inside a value. Pieces with no colon are skipped, such
            // as an empty piece after a trailing comma.
            string[] pair = values[j].Split(new char[] { ':' }, 2);
            if (pair.Length < 2)
                continue;

            for (int j2 = 0; j2 < pair.Length; j2++)
            {
                // Continuing the example, 'a' and '1, 2' become the key a and the value 1, 2.
                pair[j2] = pair[j2].Trim(new char[] { '\'', ' ' });
            }

            GoogleTagEditorMode.Value temp = new GoogleTagEditorMode.Value();
            temp.key = pair[0];
            temp.value = pair[1];
            GTM.editorValues.Add(temp);
        }
    }

    private void LoadExperiment(JSONNode node)
    {
        JSONNode parameter = node["parameter"];
        JSONNode variations = GetNodeWhere(parameter, "key", "variations");
        // Reads the second map entry of the first variation in the list.
        string input = variations["list"][0]["map"][1]["value"].Value;
        input = input.Replace("\n", string.Empty);
        string[] values = CommaOutsideQuotes.Split(input);

        for (int j = 0; j < values.Length; j++)
        {
            values[j] = values[j].Trim(new char[] { ' ', '{', '}' });
            string[] pair = values[j].Split(new char[] { ':' }, 2);
            if (pair.Length < 2)
                continue;

            for (int j2 = 0; j2 < pair.Length; j2++)
            {
                pair[j2] = pair[j2].Trim(new char[] { '\'', ' ' });
            }

            GoogleTagEditorMode.Value temp = new GoogleTagEditorMode.Value();
            temp.key = pair[0];
            temp.value = pair[1];
            GTM.editorValues.Add(temp);
        }

    }

    /// <summary>
    /// Returns the first array element whose key field equals value, or null if none does.
    /// </summary>
    private JSONNode GetNodeWhere(JSONNode parentNode, string key, string value)
    {
        foreach (JSONNode node in parentNode.AsArray)
        {
            if (node[key].Value == value)
            {
                return node;
            }
        }

        return null;
    }

    private void AddBultInVariables()
    {
        GoogleTagEditorMode.Value containerVersion = new GoogleTagEditorMode.Value();
        containerVersion.key = "Container Version";
        // Fixed entries: Container Version is set to -1 and expKey to an empty string.
        containerVersion.value = "-1";
        GTM.editorValues.Add(containerVersion);

        GoogleTagEditorMode.Value expKey = new GoogleTagEditorMode.Value();
        expKey.key = "expKey";
        expKey.value = string.Empty;
        GTM.editorValues.Add(expKey);
    }
}
