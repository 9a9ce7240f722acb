using System;
using UnityEngine;

/// <summary>
/// A curve stretched timeScale times along time and valueScale times in value.
/// </summary>
[Serializable]
public class AnimationCurveScaled
{
    public AnimationCurve curve;
    public float timeScale = 1f;
    public float valueScale = 1f;

    public float Evaluate(float time)
    {
        return curve.Evaluate(time / timeScale) * valueScale;
    }
}
