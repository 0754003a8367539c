using UnityEngine;
using Spine.Unity;

namespace TALTATOR
{
	/// <summary>
	/// Plays animNames one after another on the Spine skeleton of the "model" child: the clip at
	/// holdIndex loops while isHold is set, and after the last clip the object hides itself.
	/// holdIndex -1 has no hold clip, so the clips play once.
	/// </summary>
	public class AnimationPlayPhase : MonoBehaviour
	{
		public string[] animNames;
		public int holdIndex = -1;
		public bool isHold;

		private SkeletonAnimation m_skeleton;
		private int m_index;

		/// <summary>Finds the skeleton and starts from the first clip.</summary>
		public void Init()
		{
			m_skeleton = GetComponentInChildren<SkeletonAnimation>(true);
			if (m_skeleton == null)
			{
				m_skeleton = transform.Find("model").gameObject.AddComponent<SkeletonAnimation>();
			}
			Reset();
		}

		/// <summary>Starts the queue again from the first clip, holding if there is a hold clip.</summary>
		public void Reset()
		{
			if (m_skeleton == null)
			{
				Init();
				return;
			}
			m_index = 0;
			isHold = holdIndex >= 0;
			Play();
		}

		void OnEnable()
		{
			if (m_skeleton != null)
			{
				Reset();
			}
		}

		void Play()
		{
			if (animNames == null || m_index >= animNames.Length)
			{
				return;
			}
			m_skeleton.state.SetAnimation(0, animNames[m_index], m_index == holdIndex && isHold);
		}

		void Update()
		{
			if (m_skeleton == null || animNames == null)
			{
				return;
			}
			Spine.TrackEntry entry = m_skeleton.state.GetCurrent(0);
			if (m_index == holdIndex && isHold)
			{
				return;
			}
			if (entry != null && !entry.IsComplete)
			{
				return;
			}
			m_index++;
			if (m_index >= animNames.Length)
			{
				gameObject.SetActive(false);
				return;
			}
			Play();
		}
	}
}
