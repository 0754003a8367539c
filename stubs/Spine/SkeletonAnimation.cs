// Stand-in for spine-unity (namespace Spine.Unity): SkeletonDataAsset, the SkeletonAnimation component
// and the skeleton colour extensions, as the game calls them. SkeletonAnimation advances its
// AnimationState each frame in Update by Time.deltaTime * timeScale; nothing is drawn.
using System;
using UnityEngine;

namespace Spine.Unity
{
	/// <summary>A skeleton's exported data; here its name picks the rows of the placeholder table
	/// (SkeletonData.txt). Hosts name it after the model (e.g. "MidageWoman").</summary>
	public class SkeletonDataAsset : UnityEngine.Object
	{
		public SkeletonData GetSkeletonData(bool quiet) { return SkeletonData.Placeholder(name); }
	}

	public class SkeletonAnimation : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public bool loop;
		public float timeScale = 1;
		[SerializeField] protected string _animationName;

		[NonSerialized] Skeleton m_skeleton;
		[NonSerialized] Spine.AnimationState m_state;
		[NonSerialized] SkeletonDataAsset m_builtFrom;

		/// <summary>Adds a SkeletonAnimation with that data to the object.</summary>
		public static SkeletonAnimation AddToGameObject(GameObject gameObject, SkeletonDataAsset skeletonDataAsset)
		{
			SkeletonAnimation skeletonAnimation = gameObject.AddComponent<SkeletonAnimation>();
			skeletonAnimation.skeletonDataAsset = skeletonDataAsset;
			return skeletonAnimation;
		}

		public bool valid { get { return m_state != null; } }

		// The skeleton and state exist from the first use on (Awake at the latest).
		public Skeleton skeleton { get { Initialize(false); return m_skeleton; } }
		public Skeleton Skeleton { get { return skeleton; } }
		public Spine.AnimationState state { get { Initialize(false); return m_state; } }
		public Spine.AnimationState AnimationState { get { return state; } }

		/// <summary>The clip on track 0. Setting it plays that clip with the loop flag; an empty name clears
		/// track 0.</summary>
		public string AnimationName {
			get {
				if (!valid) return _animationName;
				TrackEntry entry = m_state.GetCurrent(0);
				return entry == null ? null : entry.Animation.Name;
			}
			set {
				Initialize(false);
				TrackEntry entry = m_state.GetCurrent(0);
				if (entry != null && entry.Animation.Name == value && entry.Loop == loop) return;
				_animationName = value;
				if (string.IsNullOrEmpty(value)) m_state.ClearTrack(0);
				else m_state.SetAnimation(0, value, loop);
			}
		}

		/// <summary>Builds the skeleton and the state from the data asset (the "*" placeholder data when
		/// none is set) and starts the initial clip. overwrite, or another data asset, rebuilds them.</summary>
		public virtual void Initialize(bool overwrite)
		{
			if (valid && !overwrite && ReferenceEquals(m_builtFrom, skeletonDataAsset)) return;
			m_builtFrom = skeletonDataAsset;
			SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : SkeletonData.Placeholder(null);
			m_skeleton = new Skeleton(data);
			m_state = new Spine.AnimationState(new AnimationStateData(data));
			if (!string.IsNullOrEmpty(_animationName)) m_state.SetAnimation(0, _animationName, loop);
		}

		void Awake() { Initialize(false); }

		void Update() { Update(Time.deltaTime); }

		public void Update(float deltaTime)
		{
			if (!valid) return;
			m_state.Update(deltaTime * timeScale);
		}
	}

	public static class SkeletonExtensions
	{
		public static void SetColor(this Skeleton skeleton, Color color)
		{
			skeleton.r = color.r; skeleton.g = color.g; skeleton.b = color.b; skeleton.a = color.a;
		}

		public static Color GetColor(this Skeleton skeleton)
		{
			return new Color(skeleton.r, skeleton.g, skeleton.b, skeleton.a);
		}
	}
}

namespace Spine.Unity.Modules
{
	public static class SpriteAttachmentExtensions
	{
		/// <summary>Puts the sprite in the slot as a region attachment; a null sprite empties the slot.</summary>
		public static RegionAttachment AttachUnitySprite(this Skeleton skeleton, string slotName, Sprite sprite, string shaderName = "Spine/Skeleton", bool applyPMA = true, float rotation = 0f)
		{
			RegionAttachment attachment = null;
			if (sprite != null) attachment = new RegionAttachment(sprite.name) { RendererObject = sprite };
			skeleton.FindSlot(slotName).Attachment = attachment;
			return attachment;
		}
	}

	/// <summary>Attaches a sprite to a slot of the SkeletonAnimation on the same object, at Start
	/// when attachOnStart.</summary>
	public class SpriteAttacher : MonoBehaviour
	{
		public bool attachOnStart = true;
		public Sprite sprite;
		public string slot;

		void Start()
		{
			if (attachOnStart) Attach();
		}

		public void Attach()
		{
			SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
			if (skeletonAnimation != null && !string.IsNullOrEmpty(slot)) skeletonAnimation.Skeleton.AttachUnitySprite(slot, sprite);
		}
	}
}
