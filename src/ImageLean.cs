using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Leans an Image the way CustomFontText leans letters: the Image gets its own copy of the stored
/// lean material, and Refresh sets the definition's lean factor on it.
/// </summary>
[RequireComponent(typeof(Image))]
public class ImageLean : MonoBehaviour
{
    public enum ImageLeanEnum
    {
        Type1,
        Type2
    }

    [SerializeField]
    private ImageLeanEnum type;

    private ImageLeanDefinition def;
    private Material material;

    private void Awake()
    {
        Refresh();
    }

    public void Refresh()
    {
        if (material == null)
        {
            def = DBProvider.GetImageLeanDefinition(type);
            material = new Material(def.GetMaterial());
            GetComponent<Image>().material = material;
        }
        material.SetFloat("_LeanX", def.LeanFactor.x);
        material.SetFloat("_LeanY", def.LeanFactor.y);
    }
}
