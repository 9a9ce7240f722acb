/*
 * Base for right-slot offers: subclasses report availability and take a click callback, while Show
 * and Hide toggle the object.
 */
using System;

using UnityEngine;

public abstract class SimpleOffer : MonoBehaviour
{
    public abstract bool IsAvailable { get; }
    public abstract void Init(Action onOfferClick);

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
