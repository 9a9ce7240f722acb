/*
 * Kinds of action object, with None as the default zero value.
 */
using UnityEngine;

public enum ActionObjectType
{
    None,
    Ejector,
    Trampoline,
    Basket
}
