// Stand-in for the Spine runtime (Spine, Spine.Unity): no drawing; an animation completes 0.5 s of game time after it is set and fires Complete.
using System.Collections.Generic;
using UnityEngine;

namespace Spine {
	public class Animation {
		public string name { get; private set; }
		public Animation(string name) { this.name = name; }
	}

	public class TrackEntry {
		public Animation animation { get; internal set; }
		public bool loop { get; internal set; }
		internal float startTime;
		internal bool completed;
	}

	public class AnimationState {
		public const float Duration = 0.5f;
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public event TrackEntryDelegate Complete;

		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
			TrackEntry e = new TrackEntry { animation = new Animation(animationName), loop = loop, startTime = Time.time };
			tracks[trackIndex] = e;
			return e;
		}

		// Fires Complete for every track whose animation has run Duration seconds by game time 'now'.
		internal void Advance(float now) {
			foreach (TrackEntry e in new List<TrackEntry>(tracks.Values)) {
				if (e.completed || now - e.startTime + 0.001f < Duration) continue;
				if (e.loop) e.startTime += Duration; else e.completed = true;
				if (Complete != null) Complete(e);
			}
		}
	}
}

namespace Spine.Unity {
	public class SkeletonGraphic : MonoBehaviour {
		readonly Spine.AnimationState state = new Spine.AnimationState();
		public Spine.AnimationState AnimationState { get { return state; } }

		void Update() {
			state.Advance(Time.time);
		}
	}
}
