/*
 * Pools battle effects per config index and provides the roots that spawned objects are parented
 * under. Awake registers the single instance and finds or creates the five roots as statics. It
 * must run before any pool is built, because pool roots go under the effect root.
 * CreateEffectBufferByIndex fills a pool with inactive instances. PlayEffectFromBuffer takes one
 * out, places and optionally parents it, then Play configures its timer and activates it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// The battle's shared pools of effects, and the roots that pooled and spawned objects are put
    /// under. The pool methods work as OMH2ActiveObject's own methods of the same names.
    /// </summary>
    public class BattleBufferManager : MonoBehaviour
    {
        /// <summary>
        /// OnDestroy clears this only while it still points here, so destroying an older manager
        /// does not wipe a newer one's registration.
        /// </summary>
        public static BattleBufferManager Instance { get; private set; }

        /// <summary>
        /// These roots are static, so a second manager's Awake replaces them for every caller.
        /// </summary>
        public static GameObject s_objectRoot;
        public static GameObject s_effectObjectRoot;
        public static GameObject s_bulletObjectRoot;
        public static GameObject s_itemRoot;
        public static Transform s_soundRoot;

        // The speech bubble template the players clone.
        public GameObject uiGamedialogModel;

        /// <summary>
        /// One pool per effect index (an EFFECT_TYPE cast to int); later builds for the same index
        /// are appended with AddBuffer.
        /// </summary>
        private Dictionary<int, OMH2ObjectBuffer> m_effectBuffer = new Dictionary<int, OMH2ObjectBuffer>();

        void Awake()
        {
            Instance = this;
            s_objectRoot = CreateRoot("ObjectRoot");
            s_effectObjectRoot = CreateRoot("EffectObjectRoot");
            s_bulletObjectRoot = CreateRoot("BulletObjectRoot");
            s_itemRoot = CreateRoot("ItemRoot");
            s_soundRoot = CreateRoot("SoundRoot").transform;
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// An existing direct child of the same name is reused, so roots placed in the scene are
        /// kept rather than duplicated.
        /// </summary>
        private GameObject CreateRoot(string rootName)
        {
            Transform tf = transform.Find(rootName);
            if (tf != null)
            {
                return tf.gameObject;
            }
            GameObject root = new GameObject(rootName);
            root.transform.SetParent(transform);
            return root;
        }

        public GameObject CreateEffectBufferByType(Defined.EFFECT_TYPE type, int count = -1, int accumulate = -1)
        {
            return CreateEffectBufferByIndex((int)type, count, accumulate);
        }

        /// <summary>
        /// Builds count instances of the effect (bufferNum from its config when -1), inactive,
        /// under a root named after the file; a second call appends to that pool unless it is
        /// already larger than accumulate. Returns the last instance.
        /// </summary>
        public GameObject CreateEffectBufferByIndex(int index, int count = -1, int accumulate = -1)
        {
            // Index -1 stands for no effect, so nothing is built.
            if (index == -1)
            {
                return null;
            }
            // accumulate caps growth. With a pool of Size 10 and accumulate 8, nothing is built
            // and null is returned. A pool of Size 8 still grows, because the test is strictly
            // greater.
            if (accumulate != -1 && m_effectBuffer.ContainsKey(index) && m_effectBuffer[index].Size > accumulate)
            {
                return null;
            }
            DataConf.EffectData effectData = DataCenter.Conf().GetEffectDataByIndex(index);
            if (effectData == null)
            {
                return null;
            }
            // count -1 takes the config's bufferNum; any other count overrides it.
            int bufferSize = count == -1 ? effectData.bufferNum : count;

            // Each call makes a fresh root, so two builds for one index leave two sibling roots
            // with the same file name.
            GameObject bufferRoot = new GameObject();
            bufferRoot.name = effectData.fileName;
            bufferRoot.transform.SetParent(s_effectObjectRoot.transform);
            GameObject lastObj = null;
            OMH2ObjectBuffer objectBuffer = new OMH2ObjectBuffer(bufferSize);
            for (int i = 0; i < objectBuffer.Size; i++)
            {
                OMH2HalfStaticObject halfStaticObject = new OMH2HalfStaticObject();
                lastObj = GameObject.Instantiate(FileManager.loadBattleEffectFroemAB(effectData.fileName));
                halfStaticObject.Initialize(lastObj);
                // playTime -1 means the effect gets no lifetime timer. Otherwise a TimeAutoDestroy
                // is added, and particle-sourced effects also get an EffectParticleControl unless
                // they already carry one.
                if (effectData.playTime != -1)
                {
                    TimeAutoDestroy timeAutoDestroy = halfStaticObject.GetGameObject().AddComponent<TimeAutoDestroy>();
                    timeAutoDestroy.TimeDestroy(effectData.playTime, false);
                    if (effectData.sourceType == Defined.EFFECT_SOURCE_TYPE_PARTCLE)
                    {
                        if (halfStaticObject.GetGameObject().GetComponent<EffectParticleControl>() == null)
                        {
                            halfStaticObject.GetGameObject().AddComponent<EffectParticleControl>();
                        }
                    }
                }
                halfStaticObject.GetGameObject().transform.SetParent(bufferRoot.transform);
                halfStaticObject.GetGameObject().name = effectData.fileName;
                // Instances stay inactive while pooled; Play is what activates them.
                halfStaticObject.GetGameObject().SetActive(false);
                objectBuffer.AddObj(halfStaticObject);
            }
            if (m_effectBuffer.ContainsKey(index))
            {
                m_effectBuffer[index].AddBuffer(objectBuffer);
            }
            else
            {
                m_effectBuffer.Add(index, objectBuffer);
            }
            // The last instance built, or null when the pool's Size is zero.
            return lastObj;
        }

        /// <summary>
        /// Returns null when no pool exists for the index, or when the pooled object is not an
        /// OMH2HalfStaticObject.
        /// </summary>
        public OMH2HalfStaticObject GetEffectFromBuffer(int index)
        {
            if (m_effectBuffer.ContainsKey(index))
            {
                return m_effectBuffer[index].GetObject() as OMH2HalfStaticObject;
            }
            return null;
        }

        public GameObject PlayEffectFromBuffer(Defined.EFFECT_TYPE type, Vector3 position, float time = -1, Transform bindObject = null, bool playAudio = true)
        {
            return PlayEffectFromBuffer((int)type, position, time, bindObject, playAudio);
        }

        public GameObject PlayEffectFromBuffer(Defined.EFFECT_TYPE type, Vector3 position, Vector3 direction, float time = -1, Transform bindObject = null, bool playAudio = true)
        {
            return PlayEffectFromBuffer((int)type, position, direction, time, bindObject, playAudio);
        }

        public GameObject PlayEffectFromBuffer(Defined.EFFECT_TYPE type, Vector3 position, Vector3 direction, Vector3 scale, float time = 0, Transform bindObject = null, bool playAudio = true)
        {
            return PlayEffectFromBuffer((int)type, position, direction, scale, time, bindObject, playAudio);
        }

        public GameObject PlayEffectFromBuffer(int index, Vector3 position, float time = -1, Transform bindObject = null, bool playAudio = true)
        {
            // Index -1, or an index with no pool, plays nothing and returns null.
            OMH2HalfStaticObject effectObject = index == -1 ? null : GetEffectFromBuffer(index);
            if (effectObject == null)
            {
                return null;
            }
            if (bindObject != null)
            {
                // Parenting happens before the world position is set, so the given position holds
                // and the effect then follows bindObject.
                effectObject.GetTransform().SetParent(bindObject);
            }
            effectObject.GetTransform().position = position;
            return Play(effectObject, time);
        }

        public GameObject PlayEffectFromBuffer(int index, Vector3 position, Vector3 direction, float time = -1, Transform bindObject = null, bool playAudio = true)
        {
            OMH2HalfStaticObject effectObject = index == -1 ? null : GetEffectFromBuffer(index);
            if (effectObject == null)
            {
                return null;
            }
            // With bindObject, only the position is set and direction is not applied; without it,
            // the effect also faces direction.
            if (bindObject != null)
            {
                effectObject.GetTransform().SetParent(bindObject);
                effectObject.GetTransform().position = position;
            }
            else
            {
                effectObject.GetTransform().position = position;
                effectObject.GetTransform().forward = direction;
            }
            return Play(effectObject, time);
        }

        public GameObject PlayEffectFromBuffer(int index, Vector3 position, Vector3 direction, Vector3 scale, float time = 0, Transform bindObject = null, bool playAudio = true)
        {
            // Delegates to the directional overload, then applies scale as local scale. The
            // default time here is 0, which keeps the timer's own lifetime, whereas -1 in the
            // other overloads turns the timer off.
            GameObject effect = PlayEffectFromBuffer(index, position, direction, time, bindObject, playAudio);
            if (effect != null)
            {
                effect.transform.localScale = scale;
            }
            return effect;
        }

        // time -1 turns the effect's timer off, a positive time sets its lifetime, 0 uses the
        // timer's own.
        private GameObject Play(OMH2HalfStaticObject effectObject, float time)
        {
            TimeAutoDestroy timeAutoDestroy = effectObject.GetGameObject().GetComponent<TimeAutoDestroy>();
            if (time != -1 && timeAutoDestroy != null)
            {
                // The timer is re-enabled here because an earlier play with time -1 may have left
                // it disabled on this pooled object.
                timeAutoDestroy.enabled = true;
                if (time > 0)
                {
                    timeAutoDestroy.TimeDestroy(time, false);
                }
                else
                {
                    timeAutoDestroy.TimeDestroy();
                }
            }
            else if (timeAutoDestroy != null)
            {
                timeAutoDestroy.enabled = false;
            }
            // Activation comes after the timer is configured, and StartEmit follows activation so
            // the emitter starts on a live object.
            effectObject.GetGameObject().SetActive(true);
            EffectBase effectBase = effectObject.GetGameObject().GetComponent<EffectBase>();
            if (effectBase != null)
            {
                effectBase.StartEmit();
            }
            return effectObject.GetGameObject();
        }
    }
}
