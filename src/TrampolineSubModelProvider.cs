/*
 * Gives access to a trampoline's SkeletonAnimation and its pivot Transform.
 */
using UnityEngine;

using Spine;
using Spine.Unity;

public interface TrampolineSubModelProvider{
	SkeletonAnimation GetSkeletonAnimation();
	Transform GetPivot();
}
