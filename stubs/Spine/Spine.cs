// Stand-in for Spine runtime (Esoteric Software skeletal animation): a skeleton alpha and per-track current animations timed by the frame loop; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		public float a = 1;

		public void SetSkin(string skinName) { }
		public void SetToSetupPose() { }
	}

	public class Animation
	{
		public string Name { get; }
		public float Duration { get; } = 1f;

		public Animation(string name) { Name = name; }
	}

	public class TrackEntry
	{
		public Animation Animation { get; internal set; }
		public bool Loop { get; internal set; }
		public float Time { get; internal set; }
	}

	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public event StartEndDelegate End;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var entry = new TrackEntry { Animation = new Animation(animationName), Loop = loop };
			while (tracks.Count <= trackIndex) tracks.Add(null);
			bool replaced = tracks[trackIndex] != null;
			tracks[trackIndex] = entry;
			if (replaced) End?.Invoke(this, trackIndex);
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public void ClearTrack(int trackIndex)
		{
			if (GetCurrent(trackIndex) == null) return;
			tracks[trackIndex] = null;
			End?.Invoke(this, trackIndex);
		}

		internal void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry e = tracks[i];
				if (e == null) continue;
				e.Time += delta;
				if (!e.Loop && e.Time >= e.Animation.Duration) ClearTrack(i);
			}
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public Skeleton skeleton { get; } = new Skeleton();
		public Spine.AnimationState state { get; } = new Spine.AnimationState();
		public bool loop;
		[SerializeField] string _animationName;

		public string AnimationName
		{
			get { TrackEntry e = state.GetCurrent(0); return e == null ? null : e.Animation.Name; }
			set
			{
				if (_animationName == value) return;
				_animationName = value;
				if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
				else state.SetAnimation(0, value, loop);
			}
		}

		void Awake()
		{
			if (!string.IsNullOrEmpty(_animationName) && state.GetCurrent(0) == null) state.SetAnimation(0, _animationName, loop);
		}

		void Update() { state.Update(Time.deltaTime); }
	}
}
