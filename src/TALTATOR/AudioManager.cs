/*
 * Finds sound events for one object by GameObject name. The constructor indexes every
 * TAudioEffectRandom under the root, inactive ones included. GetAudioEffectRandom falls back to
 * instantiating the Resources prefab "SoundEvent/" + name under the root. PlayAudio and StopAudio
 * go through that lookup and do nothing for names that resolve to null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// The sound events of one object, by name: those among its children, or else the prefab
    /// SoundEvent/name put under it on first use.
    /// </summary>
    public class AudioManager
    {
        private GameObject m_root;
        private Dictionary<string, TAudioEffectRandom> m_audios = new Dictionary<string, TAudioEffectRandom>();

        public AudioManager(GameObject root)
        {
            m_root = root;
            if (m_root != null)
            {
                foreach (TAudioEffectRandom audio in m_root.GetComponentsInChildren<TAudioEffectRandom>(true))
                {
                    // When two children share a name, the one found later replaces the earlier
                    // entry.
                    m_audios[audio.gameObject.name] = audio;
                }
            }
        }

        public TAudioEffectRandom GetAudioEffectRandom(string name)
        {
            TAudioEffectRandom audio;
            if (m_audios.TryGetValue(name, out audio))
            {
                return audio;
            }
            audio = null;
            GameObject prefab = Resources.Load<GameObject>("SoundEvent/" + name);
            if (prefab != null && prefab.GetComponent<TAudioEffectRandom>() != null && m_root != null)
            {
                GameObject go = GameObject.Instantiate(prefab);
                go.name = name;
                go.transform.SetParent(m_root.transform);
                // The new instance sits exactly at the root's position, so its sound plays from
                // the object.
                go.transform.localPosition = Vector3.zero;
                audio = go.GetComponent<TAudioEffectRandom>();
            }
            // A failed load, or a null root, is cached as null, so later calls for that name
            // return null without querying Resources again.
            m_audios[name] = audio;
            return audio;
        }

        public void PlayAudio(string name)
        {
            TAudioEffectRandom audio = GetAudioEffectRandom(name);
            if (audio != null)
            {
                audio.Trigger();
            }
        }

        public void StopAudio(string name)
        {
            TAudioEffectRandom audio = GetAudioEffectRandom(name);
            if (audio != null)
            {
                audio.Stop();
            }
        }
    }
}
