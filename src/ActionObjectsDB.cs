/*
 * Maps an action object type to a prefab, always using the first entry of the serialized list for
 * that type. Any other type value yields null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionObjectsDB : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> ejectors;
    [SerializeField]
    private List<GameObject> trampolines;
    [SerializeField]
    private List<GameObject> baskets;

    public GameObject Get(ActionObjectType type)
    {
        switch (type) {
            case ActionObjectType.Ejector:
                // An empty list here throws ArgumentOutOfRangeException from List indexing.
                return ejectors[0];
            case ActionObjectType.Trampoline:
                return trampolines[0];
            case ActionObjectType.Basket:
                return baskets[0];
            default:
                return null;
        }
    }
}
