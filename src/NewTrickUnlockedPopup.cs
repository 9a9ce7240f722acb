/*
 * Popup that instantiates a trick's name object under a spawn point and shows itself. On the OK
 * button it runs the callback given to Init, then hides and destroys the instantiated name.
 */
using System;
using UnityEngine;

public class NewTrickUnlockedPopup : MonoBehaviour
{
    [SerializeField]
    private Transform trickNameSpawnPoint;

    private Action onOKButtonClickCallback;

    private GameObject trickName;

    public void Init(Action onButtonClick)
    {
        onOKButtonClickCallback = onButtonClick;
    }

    public void Display(TrickInfo trickInfo)
    {
        trickName = Instantiate(trickInfo.DunkName, Vector3.zero, Quaternion.identity, trickNameSpawnPoint);
        trickName.transform.localPosition = Vector3.zero;
        Show();
    }

    public void OnButtonClick()
    {
        // The callback runs before Hide, so the popup and its name object are still active while
        // it executes.
        onOKButtonClickCallback();
        Hide();
    }

    private void Hide()
    {
        if(trickName != null)
        {
            Destroy(trickName);
            trickName = null;
        }
        gameObject.SetActive(false);
    }

    private void Show()
    {
        gameObject.SetActive(true);
    }
}
