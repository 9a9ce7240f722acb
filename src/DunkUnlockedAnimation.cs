using System.Collections;
using UnityEngine;

/// <summary>
/// Popup announcing a newly unlocked dunk by name; it hides itself after showDuration seconds.
/// </summary>
public class DunkUnlockedAnimation : MonoBehaviour
{
    [SerializeField]
    private CustomTextWithShadow dunkName;

    [SerializeField]
    private float showDuration = 2f;

    public void Init()
    {
        gameObject.SetActive(false);
    }

    public void RunAnimation(string dunkNameString)
    {
        dunkName.SetText(dunkNameString);
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(HideAfterShowDuration());
    }

    private IEnumerator HideAfterShowDuration()
    {
        yield return new WaitForSeconds(showDuration);
        gameObject.SetActive(false);
    }
}
