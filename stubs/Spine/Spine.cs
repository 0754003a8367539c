// Stand-in for the Spine runtime (spine-csharp: namespace Spine): skeleton data, skeleton, bones,
// slots, skins, attachments, animations, events and the AnimationState with its track entries.
// Written from the game's calls. The data is the placeholder table Resources/Spine/SkeletonData.txt:
// clip names, durations and event keys. Nothing is drawn; track time advances and events fire.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Spine
{
	public class EventData
	{
		public string Name { get; private set; }
		public EventData(string name) { Name = name; }
	}

	/// <summary>An event key of an animation: fires when the track time passes Time.</summary>
	public class Event
	{
		public EventData Data { get; private set; }
		public float Time { get; private set; }
		public int Int;
		public float Float;
		public string String = "";
		public Event(float time, EventData data) { Time = time; Data = data; }
	}

	public class Animation
	{
		public string Name { get; private set; }
		public float Duration;
		internal readonly List<Event> events = new List<Event>();
		public Animation(string name, float duration) { Name = name; Duration = duration; }
	}

	public class SkeletonData
	{
		public string Name { get; private set; }
		internal readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

		public SkeletonData(string name) { Name = name; }

		/// <summary>The placeholder skeleton has every clip the game asks for: a name no row of the
		/// table gives gets the default duration and no events.</summary>
		public Animation FindAnimation(string animationName)
		{
			if (animationName == null) throw new ArgumentNullException("animationName");
			Animation animation;
			if (!animations.TryGetValue(animationName, out animation)) {
				animation = new Animation(animationName, Table.defaultDuration);
				animations[animationName] = animation;
			}
			return animation;
		}

		static readonly Dictionary<string, SkeletonData> s_placeholders = new Dictionary<string, SkeletonData>();

		/// <summary>One shared SkeletonData for each skeleton name, built from the table's "*" rows and that
		/// skeleton's own rows.</summary>
		public static SkeletonData Placeholder(string skeletonName)
		{
			if (string.IsNullOrEmpty(skeletonName)) skeletonName = "*";
			SkeletonData data;
			if (s_placeholders.TryGetValue(skeletonName, out data)) return data;
			data = new SkeletonData(skeletonName);
			// the "*" rows first, then this skeleton's rows, which replace them
			foreach (Table.Row row in Table.rows.FindAll(r => r.skeleton == "*").Concat(Table.rows.FindAll(r => r.skeleton == skeletonName))) {
				var animation = new Animation(row.clip, row.duration);
				foreach (Event e in row.events) animation.events.Add(new Event(e.Time, e.Data) { String = e.String });
				data.animations[row.clip] = animation;
			}
			s_placeholders[skeletonName] = data;
			return data;
		}

		static class Table
		{
			internal class Row { internal string skeleton, clip; internal float duration; internal List<Event> events = new List<Event>(); }
			internal static float defaultDuration = 0.5f;
			internal static readonly List<Row> rows = new List<Row>();

			static Table()
			{
				using (var reader = new StringReader(UnityEngine.Resources.Load<UnityEngine.TextAsset>("Spine/SkeletonData").text)) {
					string line;
					while ((line = reader.ReadLine()) != null) {
						string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
						if (f.Length == 0 || f[0].StartsWith("#")) continue;
						if (f[0] == "default") { defaultDuration = Number(f[1]); continue; }
						var row = new Row { skeleton = f[0], clip = f[1], duration = Number(f[2]) };
						for (int i = 3; i < f.Length; i++) {
							// EVENT@TIME[:STRING]
							string[] nameRest = f[i].Split(new[] { '@' }, 2);
							string[] timeString = nameRest[1].Split(new[] { ':' }, 2);
							row.events.Add(new Event(Number(timeString[0]), new EventData(nameRest[0])) { String = timeString.Length > 1 ? timeString[1] : "" });
						}
						rows.Add(row);
					}
				}
			}

			static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
		}
	}

	public class Bone
	{
		public string Name { get; private set; }
		public float x, y, rotation, scaleX = 1, scaleY = 1;
		public Bone(string name) { Name = name; }
		/// <summary>Placeholder bones hang from the root at the origin, so world = local.</summary>
		public float WorldX { get { return x; } }
		public float WorldY { get { return y; } }
		internal void SetToSetupPose() { x = 0; y = 0; rotation = 0; scaleX = 1; scaleY = 1; }
	}

	public class Attachment
	{
		public string Name { get; private set; }
		public Attachment(string name) { Name = name; }
	}

	public class RegionAttachment : Attachment
	{
		/// <summary>What draws it (the Unity sprite it was made from).</summary>
		public object RendererObject;
		public RegionAttachment(string name) : base(name) { }
	}

	public class Slot
	{
		public string Name { get; private set; }
		public Attachment Attachment;
		public Slot(string name) { Name = name; }
	}

	public class Skin
	{
		public string Name { get; private set; }
		public Skin(string name) { Name = name; }
	}

	public class Skeleton
	{
		public SkeletonData Data { get; private set; }
		public bool FlipX, FlipY;
		public float r = 1, g = 1, b = 1, a = 1;
		public Skin Skin { get; private set; }
		readonly Dictionary<string, Bone> m_bones = new Dictionary<string, Bone>();
		readonly Dictionary<string, Slot> m_slots = new Dictionary<string, Slot>();

		public Skeleton(SkeletonData data) { Data = data; }

		public float R { get { return r; } set { r = value; } }
		public float G { get { return g; } set { g = value; } }
		public float B { get { return b; } set { b = value; } }
		public float A { get { return a; } set { a = value; } }

		/// <summary>The placeholder skeleton has every bone asked for, at the origin.</summary>
		public Bone FindBone(string boneName)
		{
			Bone bone;
			if (!m_bones.TryGetValue(boneName, out bone)) m_bones[boneName] = bone = new Bone(boneName);
			return bone;
		}

		/// <summary>The placeholder skeleton has every slot asked for, empty at first.</summary>
		public Slot FindSlot(string slotName)
		{
			Slot slot;
			if (!m_slots.TryGetValue(slotName, out slot)) m_slots[slotName] = slot = new Slot(slotName);
			return slot;
		}

		/// <summary>Every skin name exists on the placeholder skeleton; the skin is recorded.</summary>
		public void SetSkin(string skinName) { Skin = new Skin(skinName); }

		/// <summary>Bones back to their setup pose (the origin).</summary>
		public void SetToSetupPose() { SetBonesToSetupPose(); }
		public void SetBonesToSetupPose() { foreach (Bone bone in m_bones.Values) bone.SetToSetupPose(); }
	}

	public class AnimationStateData
	{
		public SkeletonData skeletonData;
		public SkeletonData SkeletonData { get { return skeletonData; } }
		public AnimationStateData(SkeletonData skeletonData) { this.skeletonData = skeletonData; }
	}

	/// <summary>One animation playing on one track.</summary>
	public class TrackEntry
	{
		public int TrackIndex { get; internal set; }
		public Animation Animation { get; internal set; }
		public bool Loop;
		public float TrackTime;
		public float TimeScale = 1;
		/// <summary>The clip's duration when it was set.</summary>
		public float AnimationEnd;
		internal float lastTime = -1; // track time at the last update; -1 before the first
		internal bool completed;

		/// <summary>True once the track time reaches the clip's end (for a loop: after its first pass).</summary>
		public bool IsComplete { get { return TrackTime >= AnimationEnd; } }

		public float AnimationTime {
			get {
				if (Loop && AnimationEnd > 0) return TrackTime % AnimationEnd;
				return Math.Min(TrackTime, AnimationEnd);
			}
		}

		public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

		/// <summary>An entry starts playing (on SetAnimation).</summary>
		public event TrackEntryDelegate Start;
		/// <summary>An entry is replaced or cleared.</summary>
		public event TrackEntryDelegate End;
		/// <summary>An entry reaches its clip's end (each pass of a loop).</summary>
		public event TrackEntryDelegate Complete;
		/// <summary>The track time passes an event key of the clip.</summary>
		public event TrackEntryEventDelegate Event;

		static readonly Animation s_emptyAnimation = new Animation("<empty>", 0);

		readonly List<TrackEntry> m_tracks = new List<TrackEntry>();

		public AnimationStateData Data { get; private set; }
		public float TimeScale = 1;

		public AnimationState(AnimationStateData data) { Data = data; }

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < m_tracks.Count ? m_tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return SetAnimation(trackIndex, Data.skeletonData.FindAnimation(animationName), loop);
		}

		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			if (animation == null) throw new ArgumentNullException("animation");
			var entry = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop, AnimationEnd = animation.Duration };
			Replace(trackIndex, entry);
			if (Start != null) Start(entry);
			return entry;
		}

		/// <summary>An empty clip: the entry stays current and is complete at once.</summary>
		public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
		{
			var entry = new TrackEntry { TrackIndex = trackIndex, Animation = s_emptyAnimation, AnimationEnd = 0 };
			Replace(trackIndex, entry);
			if (Start != null) Start(entry);
			return entry;
		}

		public void ClearTrack(int trackIndex) { Replace(trackIndex, null); }

		public void ClearTracks() { for (int i = 0; i < m_tracks.Count; i++) Replace(i, null); }

		void Replace(int trackIndex, TrackEntry entry)
		{
			while (m_tracks.Count <= trackIndex) m_tracks.Add(null);
			TrackEntry old = m_tracks[trackIndex];
			m_tracks[trackIndex] = entry;
			if (old != null && End != null) End(old);
		}

		/// <summary>Advances every track by delta (scaled by the state's and the entry's TimeScale) and
		/// fires the events and completions passed on the way.</summary>
		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < m_tracks.Count; i++) {
				TrackEntry entry = m_tracks[i];
				if (entry == null) continue;
				float from = entry.lastTime;
				entry.TrackTime += delta * entry.TimeScale;
				entry.lastTime = entry.TrackTime;
				Fire(entry, from, entry.TrackTime);
			}
		}

		// Fires the keys with time in (from, to] of the track time (from -1: from the start, inclusive).
		void Fire(TrackEntry entry, float from, float to)
		{
			float end = entry.AnimationEnd;
			if (!entry.Loop || end <= 0) {
				FireKeys(entry, from, Math.Min(to, end));
				if (!entry.completed && to >= end && Current(entry)) {
					entry.completed = true;
					if (Complete != null) Complete(entry);
				}
				return;
			}
			int first = from < 0 ? 0 : (int)Math.Floor(from / end);
			int last = (int)Math.Floor(to / end);
			if (last - first > 100) first = last - 100;
			for (int cycle = first; cycle <= last && Current(entry); cycle++) {
				float lo = cycle == first && from >= 0 ? from - cycle * end : -1;
				float hi = cycle == last ? to - cycle * end : end;
				FireKeys(entry, lo, hi);
				if (cycle < last && Current(entry) && Complete != null) Complete(entry);
			}
		}

		void FireKeys(TrackEntry entry, float lo, float hi)
		{
			foreach (Spine.Event e in entry.Animation.events.ToArray()) {
				if (!Current(entry)) return; // a handler replaced the entry
				if (e.Time > lo && e.Time <= hi && Event != null) Event(entry, e);
			}
		}

		bool Current(TrackEntry entry) { return GetCurrent(entry.TrackIndex) == entry; }
	}
}
