using UnityEngine;

/// <summary>Plays its object's sound effect.</summary>
public class EffectAudioBehaviour : MonoBehaviour
{
	public AudioClip clip;

	public void PlaySFX()
	{
		AudioSource source = GetComponent<AudioSource>();
		// The settings' sound switch mutes it.
		if (source != null && TALTATOR.DataCenter.Save().PlaySound)
		{
			if (clip != null)
			{
				source.clip = clip;
			}
			source.Play();
		}
	}
}
