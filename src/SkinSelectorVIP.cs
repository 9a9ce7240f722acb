/*
 * Shows the Vip or Normal skin according to VIP.IsVIPAccount, through concrete nested subclasses
 * of the generic selector that are held as a serialized field.
 */
using UnityEngine;

public class SkinSelectorVIP : MonoBehaviour {

    [SerializeField]
    private SkinSelectorVipInspector skinSelector;


    public void RefreshSkin() {
        if (VIP.IsVIPAccount) {
            skinSelector.SetSkin(PlayerAccount.Vip);
        }
        else {
            skinSelector.SetSkin(PlayerAccount.Normal);
        }
    }


    public enum PlayerAccount {
        Normal,
        Vip
    }

    [System.Serializable]
    public class SkinSelectorVipInspector : SkinSelector<SkinInfoVip, PlayerAccount> {}

    [System.Serializable]
    public class SkinInfoVip : SkinInfo<PlayerAccount> {}
}
