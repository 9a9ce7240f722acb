/*
 * Activates the skin object whose skinEnum equals the requested value and deactivates all others.
 * Entries sharing that value are all shown, and no match hides every skin.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SkinSelector<T, TT> where T : SkinInfo<TT> {

    [SerializeField]
    private List<T> skins;

    public virtual void SetSkin(TT type) {
        foreach (var item in skins) {
            item.skinObject.SetActive(item.skinEnum.Equals(type));
        }
    }
}

[System.Serializable]
public class SkinInfo<TT> {
    public TT skinEnum;
    public GameObject skinObject;
}
