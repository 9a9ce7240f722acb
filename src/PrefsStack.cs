/*
 * Keeps a string stack persisted in one PlayerPrefs entry. The stack is loaded at construction and
 * written back after every Push, Pop and Clear.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefsStack {

    private string prefsName;

    private Stack<string> stack;

    private string PrefsData { 
        get {
            return PlayerPrefs.GetString(prefsName, string.Empty);
        }
        set {
            PlayerPrefs.SetString(prefsName, value);
        }
    }


    public PrefsStack(string prefsName) {
        this.prefsName = prefsName;

        GetStackFromPrefs();
    }


    public void Clear() {
        stack.Clear();
        SetStackToPrefs();
    }

    public string Peek() {
        // Stack.Peek throws on an empty stack.
        return stack.Peek();
    }

    public void Push(string value) {
        stack.Push(value);
        SetStackToPrefs();
    }

    public void Pop() {
        stack.Pop();
        SetStackToPrefs();
    }

    private void GetStackFromPrefs() {
        stack = new Stack<string>();
        string data = PrefsData;

        // Values are stored bottom to top, each followed by ';'. Pushing A then B saves "A;B;",
        // which reloads by pushing A then B, so B ends on top. A value containing ';' comes back
        // split.
        data = data.TrimEnd(';');
        if (data.Length == 0) {
            return;
        }
        string[] elements = data.Split(';');

        foreach (var element in elements) {
            stack.Push(element);
        }
    }

    private void SetStackToPrefs() {
        Stack<string> inverted = new Stack<string>(stack);
        string data = string.Empty;
        while (inverted.Count > 0) {
            data += inverted.Pop() + ";";
        }

        PrefsData = data;
    }
}
