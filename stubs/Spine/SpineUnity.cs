// Stands in for the Spine Unity runtime (Spine.Unity, Spine.Unity.Modules): SkeletonDataAsset, SkeletonAnimation, bone positions, SkeletonUtility, SkeletonRagdoll2D.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
	/// <summary>Skeleton data in its plainest form: animation names with durations, bone names with offsets from the skeleton's origin.</summary>
	public class SkeletonDataAsset : ScriptableObject
	{
		public List<(string name, float duration)> animations = new List<(string name, float duration)>();
		public List<(string name, Vector2 offset)> bones = new List<(string name, Vector2 offset)>();

		[NonSerialized]
		private SkeletonData skeletonData;
		[NonSerialized]
		private AnimationStateData stateData;

		public SkeletonData GetSkeletonData(bool quiet)
		{
			if (skeletonData == null)
			{
				skeletonData = new SkeletonData();
				foreach (var a in animations)
					skeletonData.Animations.Add(new Animation(a.name, a.duration));
				foreach (var b in bones)
					skeletonData.Bones.Add(new Bone(b.name, b.offset.x, b.offset.y));
			}
			return skeletonData;
		}

		public AnimationStateData GetAnimationStateData()
		{
			if (stateData == null)
				stateData = new AnimationStateData(GetSkeletonData(false));
			return stateData;
		}
	}

	/// <summary>Plays its AnimationState: every frame advances it by Time.deltaTime x timeScale.</summary>
	public class SkeletonAnimation : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public float timeScale = 1f;

		// Built at runtime for this very component (a copy made by Instantiate builds its own).
		[NonSerialized]
		private SkeletonAnimation builtFor;
		[NonSerialized]
		private SkeletonDataAsset builtFrom;
		[NonSerialized]
		private Skeleton builtSkeleton;
		[NonSerialized]
		private AnimationState builtState;

		public Skeleton skeleton { get { Initialize(false); return builtSkeleton; } }
		public Skeleton Skeleton { get { return skeleton; } }
		public AnimationState state { get { Initialize(false); return builtState; } }
		public AnimationState AnimationState { get { return state; } }
		public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }

		public void Initialize(bool overwrite)
		{
			if (!overwrite && ReferenceEquals(builtFor, this) && ReferenceEquals(builtFrom, skeletonDataAsset))
				return;
			builtFor = this;
			builtFrom = skeletonDataAsset;
			builtSkeleton = null;
			builtState = null;
			if (skeletonDataAsset == null)
				return;
			builtSkeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
			builtState = new AnimationState(skeletonDataAsset.GetAnimationStateData());
		}

		private void Awake()
		{
			Initialize(false);
		}

		private void Update()
		{
			if (state != null)
				state.Update(Time.deltaTime * timeScale);
		}
	}

	public static class SkeletonExtensions
	{
		/// <summary>The skeleton's transform position plus the bone's offset.</summary>
		public static Vector3 GetWorldPosition(this Bone bone, Transform spineGameObjectTransform)
		{
			return spineGameObjectTransform.position + new Vector3(bone.WorldX, bone.WorldY, 0f);
		}
	}

	public class SkeletonUtilityBone : MonoBehaviour
	{
	}

	public class SkeletonUtility : MonoBehaviour
	{
		private readonly List<SkeletonUtilityConstraint> constraints = new List<SkeletonUtilityConstraint>();

		public void RegisterConstraint(SkeletonUtilityConstraint constraint)
		{
			constraints.Add(constraint);
		}

		public void UnregisterConstraint(SkeletonUtilityConstraint constraint)
		{
			constraints.Remove(constraint);
		}

		private void LateUpdate()
		{
			foreach (SkeletonUtilityConstraint constraint in constraints.ToArray())
				constraint.DoUpdate();
		}
	}
}

namespace Spine.Unity.Modules
{
	/// <summary>Plain ragdoll: Apply puts a Rigidbody2D on a child object at each bone of the SkeletonAnimation on this object; Remove takes them away.</summary>
	public class SkeletonRagdoll2D : MonoBehaviour
	{
		private readonly Dictionary<string, Rigidbody2D> bodies = new Dictionary<string, Rigidbody2D>();

		public Rigidbody2D[] RigidbodyArray
		{
			get { return new List<Rigidbody2D>(bodies.Values).ToArray(); }
		}

		public Rigidbody2D GetRigidbody(string boneName)
		{
			Rigidbody2D body;
			return bodies.TryGetValue(boneName, out body) ? body : null;
		}

		public void Apply()
		{
			SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
			foreach (Bone bone in skeletonAnimation.skeleton.Data.Bones)
			{
				GameObject boneObject = new GameObject(bone.Name);
				boneObject.transform.SetParent(transform, false);
				boneObject.transform.position = bone.GetWorldPosition(skeletonAnimation.transform);
				bodies[bone.Name] = boneObject.AddComponent<Rigidbody2D>();
			}
		}

		public void Remove()
		{
			foreach (Rigidbody2D body in bodies.Values)
				Destroy(body.gameObject);
			bodies.Clear();
		}
	}
}
