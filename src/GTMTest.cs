/*
 * Shows and activates the assigned Text at start, then runs a coroutine that only waits one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GTMTest : MonoBehaviour
{
    public Text text;

    void Start()
    {
        text.enabled = true;
        text.gameObject.SetActive(true);
        StartCoroutine(RefreshText());
    }

    IEnumerator RefreshText()
    {
        yield return null;
    }
}
