using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text drawn twice: the shadow copy behind the text copy, both always holding the same string.
/// </summary>
public class CustomTextWithShadow : MonoBehaviour
{
    [SerializeField]
    private Text text;

    [SerializeField]
    private Text shadow;

    public string Text
    {
        get { return text.text; }
    }

    public void SetText(string value)
    {
        text.text = value;
        shadow.text = value;
    }
}
