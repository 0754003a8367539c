/*
 * Each effect name has at most one instance per character, made from its prefab on first use and
 * reused after that, so playing a name again moves and restarts the same object. The position-free
 * PlayEffect picks the spawn point and hands off to the positioned overload, which parents,
 * places, shows and starts the effect. StopEffect stops any controllers and hides the object.
 * GetEffect is the only place instances are made.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// Plays the shared effects (Models/Effects/name) on a character: each is loaded once, kept,
    /// and shown at the character's effect point, bound to it or left in the world.
    /// </summary>
    public class EffectPlayManager
    {
        private Character m_character;
        private Dictionary<string, GameObject> m_effects = new Dictionary<string, GameObject>();

        public EffectPlayManager(Character character)
        {
            m_character = character;
        }

        private GameObject GetEffect(string name)
        {
            GameObject effect;
            // A cached object that was destroyed compares equal to null in Unity, so it is loaded
            // again and replaces the old entry.
            if (m_effects.TryGetValue(name, out effect) && effect != null)
            {
                return effect;
            }
            GameObject prefab = Resources.Load<GameObject>("Models/Effects/" + name);
            // A missing prefab is not cached, so every later call tries the load again, and the
            // callers treat null as nothing to play.
            if (prefab == null)
            {
                return null;
            }
            effect = GameObject.Instantiate(prefab);
            effect.name = name;
            m_effects[name] = effect;
            return effect;
        }

        public void PlayEffect(string name, bool bind)
        {
            // Falls back to the character's own transform when it has no effect point.
            Transform point = m_character.effectPoint != null ? m_character.effectPoint : m_character.GetTransform();
            PlayEffect(name, point.position, bind);
        }

        public void PlayEffect(string name, Vector3 position, bool bind)
        {
            GameObject effect = GetEffect(name);
            if (effect == null)
            {
                return;
            }
            // An unbound effect keeps its earlier parent, perhaps the character, when there is no
            // effect root.
            if (bind)
            {
                effect.transform.SetParent(m_character.GetTransform());
            }
            else if (BattleBufferManager.s_effectObjectRoot != null)
            {
                effect.transform.SetParent(BattleBufferManager.s_effectObjectRoot.transform);
            }
            effect.transform.position = position;
            effect.SetActive(true);
            EffectControl control = effect.GetComponent<EffectControl>();
            if (control != null)
            {
                control.PlayEffect();
            }
            EffectBase effectBase = effect.GetComponent<EffectBase>();
            if (effectBase != null)
            {
                effectBase.StartEmit();
            }
        }

        public void StopEffect(string name)
        {
            GameObject effect;
            if (!m_effects.TryGetValue(name, out effect) || effect == null)
            {
                return;
            }
            EffectControl control = effect.GetComponent<EffectControl>();
            if (control != null)
            {
                control.StopEffect();
            }
            EffectBase effectBase = effect.GetComponent<EffectBase>();
            if (effectBase != null)
            {
                effectBase.StopEmit();
            }
            // Hiding the object keeps it cached, and the next PlayEffect shows it again.
            effect.SetActive(false);
        }
    }
}
