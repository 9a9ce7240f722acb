/*
 * Declares Spine runtime contracts: update and ordered constraint interfaces, enums for
 * attachments, blending, path layout, texture wrapping and transform inheritance, and a texture
 * loader. It also declares Unity component interfaces that expose a Skeleton, its data asset, an
 * AnimationState and bone update events.
 */
using System;
using UnityEngine;
using Spine;


namespace Spine
{
	public interface IUpdatable
	{
		void Update ();
	}

	public interface IConstraint : IUpdatable {
		int Order { get; }
	}

	public enum AttachmentType {
		Region,
		Boundingbox,
		Mesh,
		Linkedmesh,
		Path
	};

	public enum BlendMode {
		normal,
		additive,
		multiply,
		screen
	};
	
	public enum PositionMode {
		Fixed,
		Percent
	}

	public enum SpacingMode {
		Length,
		Fixed,
		Percent
	}
	
	public enum RotateMode {
		Tangent,
		Chain,
		ChainScale
	}
	public interface TextureLoader {
		void Load (AtlasPage page, String path);

		void Unload (object texture);
	}
	public enum TextureWrap {
		MirroredRepeat,
		ClampToEdge,
		Repeat
	}

	/// <summary>
	/// Flags combine by bits: OnlyTranslation 7 is NoRotationOrReflection 1 plus
	/// NoScaleOrReflection 6, and 6 is NoScale 2 plus bit 4, which has no name of its own.
	/// </summary>
	[FlagsAttribute]
	public enum TransformMode {
		Normal = 0,
		OnlyTranslation = 7,
		NoRotationOrReflection = 1,
		NoScale = 2,
		NoScaleOrReflection = 6,
	}
}

namespace Spine.Unity
{
	public interface ISkeletonAnimation {
		event UpdateBonesDelegate UpdateLocal; 
		event UpdateBonesDelegate UpdateWorld; 
		event UpdateBonesDelegate UpdateComplete; 
		void LateUpdate (); 
		///<summary>The Skeleton object that this component animates.</summary>
		Skeleton Skeleton { get; }
	}

	/// <summary>A component on a GameObject that has a Skeleton.</summary>
	public interface ISkeletonComponent {
		SkeletonDataAsset			SkeletonDataAsset { get; }
		Skeleton					Skeleton { get; }
	}

	/// <summary>
	/// Handlers of UpdateLocal, UpdateWorld and UpdateComplete get the skeleton animation component
	/// as their argument.
	/// </summary>
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animatedSkeletonComponent);

	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}
}
