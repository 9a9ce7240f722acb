// Stands in for the Spine runtime core (namespace Spine): skeleton data, skeleton, bones, animations, AnimationState and TrackEntry.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class ExposedList<T> : List<T>
	{
	}

	public class AtlasPage
	{
	}

	public class Animation
	{
		public string Name { get; private set; }
		public float Duration { get; private set; }

		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}
	}

	/// <summary>A bone at a fixed offset from its skeleton's origin (world = skeleton space here).</summary>
	public class Bone
	{
		public string Name { get; private set; }
		public float WorldX { get; private set; }
		public float WorldY { get; private set; }

		public Bone(string name, float worldX, float worldY)
		{
			Name = name;
			WorldX = worldX;
			WorldY = worldY;
		}
	}

	public class SkeletonData
	{
		public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();
		public ExposedList<Bone> Bones { get; } = new ExposedList<Bone>();

		public Animation FindAnimation(string animationName)
		{
			return Animations.Find(a => a.Name == animationName);
		}
	}

	public class AnimationStateData
	{
		public SkeletonData SkeletonData { get; private set; }

		public AnimationStateData(SkeletonData skeletonData)
		{
			SkeletonData = skeletonData;
		}
	}

	public class Skeleton
	{
		public SkeletonData Data { get; private set; }
		/// <summary>Slot name -> attachment name set since the setup pose (a slot is named like its bone).</summary>
		public Dictionary<string, string> Attachments { get; } = new Dictionary<string, string>();

		public Skeleton(SkeletonData data)
		{
			Data = data;
		}

		public Bone FindBone(string boneName)
		{
			return Data.Bones.Find(b => b.Name == boneName);
		}

		public void SetAttachment(string slotName, string attachmentName)
		{
			if (FindBone(slotName) == null)
				throw new Exception("Slot not found: " + slotName);
			Attachments[slotName] = attachmentName;
		}

		/// <summary>Skins only change what is drawn, and nothing is drawn here: any name is taken.</summary>
		public void SetSkin(string skinName)
		{
		}

		public void SetSlotsToSetupPose()
		{
			Attachments.Clear();
		}

		/// <summary>Bones never leave their setup offsets, so this resets the slots.</summary>
		public void SetToSetupPose()
		{
			SetSlotsToSetupPose();
		}
	}

	public class TrackEntry
	{
		public Animation Animation { get; internal set; }
		public bool Loop { get; internal set; }
		public float TimeScale { get; set; } = 1f;
		public float TrackTime { get; private set; }
		public event AnimationState.TrackEntryDelegate Complete;
		private bool completed;

		/// <summary>Advances by delta x TimeScale; raises Complete at each end of the animation (once if not looping).</summary>
		internal void Update(float delta)
		{
			float last = TrackTime, duration = Animation.Duration;
			TrackTime += delta * TimeScale;
			bool complete;
			if (Loop)
				complete = duration <= 0f || Math.Floor(TrackTime / duration) > Math.Floor(last / duration);
			else
				complete = !completed && TrackTime >= duration;
			if (complete)
			{
				completed = true;
				Complete?.Invoke(this);
			}
		}
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		private readonly AnimationStateData data;
		private readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public AnimationState(AnimationStateData data)
		{
			this.data = data;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Animation animation = data.SkeletonData.FindAnimation(animationName);
			if (animation == null)
				throw new ArgumentException("Animation not found: " + animationName, "animationName");
			return SetAnimation(trackIndex, animation, loop);
		}

		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			while (tracks.Count <= trackIndex)
				tracks.Add(null);
			TrackEntry entry = new TrackEntry { Animation = animation, Loop = loop };
			tracks[trackIndex] = entry;
			return entry;
		}

		/// <summary>Advances every track; an entry set by a Complete handler starts on the next update.</summary>
		public void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				if (tracks[i] != null)
					tracks[i].Update(delta);
			}
		}
	}
}
