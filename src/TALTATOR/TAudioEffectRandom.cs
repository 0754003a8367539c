using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// A sound event: each Trigger plays one of its clips, picked at random, on the object's
    /// AudioSource, heard up to maxDistance.
    /// </summary>
    public class TAudioEffectRandom : MonoBehaviour
    {
        public AudioClip[] clips;
        public float maxDistance = 20f;

        public int triggerCount { get; private set; }
        public bool isPlaying { get; private set; }

        public void Trigger()
        {
            // The settings' sound switch mutes every sound event.
            if (!DataCenter.Save().PlaySound)
            {
                return;
            }
            triggerCount++;
            isPlaying = true;
            AudioSource source = GetComponent<AudioSource>();
            if (source != null)
            {
                if (clips != null && clips.Length > 0)
                {
                    source.clip = clips[Random.Range(0, clips.Length)];
                }
                source.maxDistance = maxDistance;
                source.Play();
            }
        }

        public void Stop()
        {
            isPlaying = false;
            AudioSource source = GetComponent<AudioSource>();
            if (source != null)
            {
                source.Stop();
            }
        }
    }
}
