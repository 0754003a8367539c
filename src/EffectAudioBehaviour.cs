using UnityEngine;

/// <summary>Plays its object's sound effect.</summary>
public class EffectAudioBehaviour : MonoBehaviour
{
	public AudioClip clip;

	public void PlaySFX()
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source != null)
		{
			if (clip != null)
			{
				source.clip = clip;
			}
			source.Play();
		}
	}
}
