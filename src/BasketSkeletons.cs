/*
 * Exposes two Spine SkeletonAnimation components, BasketSkeleton and Basket_BallSkeleton, through
 * read-only properties.
 */
using UnityEngine;
using Spine.Unity;

public interface BasketSkeletons{
	SkeletonAnimation BasketSkeleton { get; }
	SkeletonAnimation Basket_BallSkeleton { get; }
}
