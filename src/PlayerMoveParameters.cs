/*
 * Serializable settings read by PlayerMoveManager: ground height, fall speed, the dunk and
 * first-jump curves, and one jump curve and run speed per trampoline type, looked up by type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerMoveParameters 
{
    public float defaultYPosition { get; set; }
    public float fallVelocity;
    public float firstJumpSuccessFactor = 0.4f;
    public AnimationCurve dunkStartHeightCurve;
    public AnimationCurveScaled firstJumpCurve;
    public List<TrampolineJumpVelocityFactorInfo> trampolineJumpVelocityFactorInfos;
}

[Serializable]
public class TrampolineJumpVelocityFactorInfo
{
    public TrampolineType type;

    public AnimationCurveScaled jumpCurve;
    public float runSpeed;
}
