/*
 * Keeps at most one active Buff per buff type for a single Character. It applies, refreshes,
 * stacks and undoes each type's effect on that character's stats, flags, visuals and hit points.
 * AddBuff first filters an incoming buff by dead owner, probability roll and debuff immunity. It
 * then updates a per-type stack count, applies the type's effect, and either refreshes the stored
 * buff or stores the new one. UpdateBuffs runs periodic Heal, Flame and DingShiJian ticks and
 * queues finished buffs. Queued types are then removed through RemoveBuff, which reverses each
 * effect using values such as the preValue recorded when it was applied.
 */
using System.Collections.Generic;
using UnityEngine;
using TALTATOR;

namespace TALTATOR
{
	public class BuffManager : IBuffManager
	{

		/// <summary>
		/// Owner whose stats every buff changes; AddBuff also assigns it to each incoming buff's
		/// belong.
		/// </summary>
		Character m_character;
		/// <summary>
		/// Hidden so a manager cannot be created without an owning character.
		/// </summary>
		private BuffManager(){}

		public BuffManager(Character character)
		{
			m_character = character;
			// The collections are already empty from their initializers, so these Clear calls
			// leave them unchanged.
			m_buffs.Clear();
			m_removeBuffs.Clear();
		}

		/// <summary>
		/// Active buffs keyed by type. A type holds one Buff at a time, so a repeat either
		/// refreshes, stacks into or replaces this entry.
		/// </summary>
		Dictionary<Defined.BuffType, Buff> m_buffs = new Dictionary<Defined.BuffType, Buff> ();

		/// <summary>
		/// Types waiting for removal. They are removed only after iteration over m_buffs has ended,
		/// in UpdateBuffs or RemoveAllBuffs, because RemoveBuff changes m_buffs.
		/// </summary>
		List<Defined.BuffType> m_removeBuffs = new List<Defined.BuffType>();
		// 记录buff累积的次数, <buff类型, 叠加数量>
		Dictionary<Defined.BuffType, int> m_buffAccumulateCount = new Dictionary<Defined.BuffType, int>();

		/// <summary>
		/// An accumulateMaxCount of -1 means no stacking: a repeat of an active type replaces it
		/// when its Value is larger, and otherwise just refreshes it. Any other value lets repeats
		/// apply their effect again until the type's count reaches the cap; after that, repeats
		/// only refresh.
		/// </summary>
		public void AddBuff(Buff buff, int accumulateMaxCount = -1)
		{
			// Recreates all three collections when m_buffs is null, so the stack counts and the
			// removal queue are rebuilt along with it.
			if(null == m_buffs)
			{
				m_buffs = new Dictionary<Defined.BuffType, Buff> ();
				m_removeBuffs = new List<Defined.BuffType>();
				m_buffAccumulateCount = new Dictionary<Defined.BuffType, int>();
			}

			// Set before the alive check, which reads the owner through the buff.
			buff.belong = m_character;
			// role is dead, skip buff
			if (!buff.belong.Alive())
			{
				return;
			}

			// 概率检测
			int random = UnityEngine.Random.Range(0, 100);
			// Range(0, 100) yields 0 to 99, and the buff lands when the roll is at most
			// Probability. For example, Probability 30 passes on 31 of the 100 rolls, and 100 or
			// more always passes.
			if (random > buff.Probability)
			{
				return;
			}

            //如果有RemoveAllDebuff,不添加debuff
            if(buff.isDebuff){
                // An active RemoveAllDebuff makes the owner reject every new debuff before any
                // state changes.
                if(m_buffs.ContainsKey(Defined.BuffType.RemoveAllDebuff)){
                    return;
                }
            }
            
			// Init is called on the incoming buff whether it ends up stored or discarded.
			buff.Init();
			// calc buff accumulate
			if (m_buffAccumulateCount.ContainsKey(buff.type))
			{
				// Example with a cap of 3: the first add records 1, and the next two raise the
				// count to 2 and 3, each applying the effect. A fourth add only calls Init on the
				// stored buff and returns without reapplying anything. With -1 the count stays at
				// 1. RemoveBuff drops the count, so after a replacement the next add starts again
				// at 1.
				if (accumulateMaxCount != -1)
				{
					if (m_buffAccumulateCount[buff.type] >= accumulateMaxCount)
					{
						m_buffs[buff.type].Init();
						return;
					}
					else
					{
						m_buffAccumulateCount[buff.type]++;
					}
				}
			}
			else
			{
				m_buffAccumulateCount.Add(buff.type, 1);
			}
			// add buff icon
			if (null != buff.icon && m_character.isLocalPlayer)
			{
				UIBuffIcons.Instance.AddBuffIcon(buff, buff.icon);
			}

			// Most cases share one shape. A new type applies its effect. An existing type with
			// stacking applies it again on top. An existing type without stacking is replaced
			// through RemoveBuff when the incoming Value is larger; otherwise the stored buff is
			// only refreshed.
			switch(buff.type)
			{
			case Defined.BuffType.Stun:
				if(m_buffs.ContainsKey(buff.type))
				{
					if (accumulateMaxCount != -1)
					{
						m_character.isStuck = true;
					}
					else 
					{
						if(buff.Value > m_buffs[buff.type].Value)
						{
							// RemoveBuff must run before the flag is set, because it clears
							// isStuck and stops the Stun effect; the effect is played again just
							// below.
							RemoveBuff(buff.type);
							m_character.isStuck = true;
						}
						else{
							m_buffs[buff.type].Init();
						}
					}
				}
				else
					m_character.isStuck = true;
				// Played after every branch, including a plain refresh.
				m_character.PlayerEffect("Stun");
				break;
			case Defined.BuffType.CantMove:
				if(m_buffs.ContainsKey(buff.type))
				{
					if (accumulateMaxCount != -1)
					{
						m_character.isFrozen = true;
					}
					else 
					{
						if(buff.Value > m_buffs[buff.type].Value)
						{
							RemoveBuff(buff.type);
							m_character.isFrozen = true;
						}
						else{
							m_buffs[buff.type].Init();
						}
					}
				}
				else
					m_character.isFrozen = true;
                m_character.PlayerEffect("CantMove");
				break;
			case Defined.BuffType.Silence:
				if(m_buffs.ContainsKey(buff.type))
				{
					if (accumulateMaxCount != -1)
					{
						m_character.isSilence = true;
					}
					else 
					{
						if(buff.Value > m_buffs[buff.type].Value)
						{
							RemoveBuff(buff.type);
							m_character.isSilence = true;
						}
						else{
							m_buffs[buff.type].Init();
						}
					}
				}
				else
					m_character.isSilence = true;
                m_character.PlayerEffect("Silence");
				break;
            case Defined.BuffType.SlowDown:
                if(m_buffs.ContainsKey(Defined.BuffType.SlowDown))
				{
					if (accumulateMaxCount != -1)
					{
                        // SlowDown removes a fraction of the current speed and records the
                        // absolute amount in preValue so RemoveBuff can add it back. For example,
                        // speed 5 with Value 0.2 subtracts 1, giving speed 4 and preValue 1. A
                        // stacked 0.2 then subtracts 0.8 of the reduced speed, leaving 3.2 with
                        // preValue 1.8, and removal restores 5.
                        float value = m_character.MoveSpeed * buff.Value;
                        m_buffs[buff.type].preValue += value;
                        m_buffs[buff.type].Init();
						m_character.MoveSpeed -= value;
					}
					else 
					{
						if(buff.Value > m_buffs[buff.type].Value)
						{
							RemoveBuff(buff.type);
                            // RemoveBuff has already returned the old buff's preValue, so the new
                            // buff records its own reduction from the restored speed.
                            buff.preValue = m_character.MoveSpeed * buff.Value;
                            m_character.MoveSpeed -= buff.preValue;
						}
						else{
							m_buffs[buff.type].Init();
						}
					}
				}
				else
				{
                    buff.preValue = m_character.MoveSpeed * buff.Value;
                    m_character.MoveSpeed -= buff.preValue;
				}
                if (buff.Value > 0f)
                {
                    m_character.PlayerEffect("Slowly");
                }
				break;
			case Defined.BuffType.RemoveAllDebuff:
				// Debuffs are only queued here, because removing from m_buffs while enumerating it
				// would throw. The queue is emptied by the next UpdateBuffs or RemoveAllBuffs.
				foreach(Buff b in m_buffs.Values)
				{
					if (b.isDebuff) {
						AddBuffToRemoveList (b.type);
					}
				}

				break;
            case Defined.BuffType.Flame:
            {
                // Flame's Value is forced negative before any comparison or sum, so 10 becomes
                // -10. With both values negative, a new -5 counts as larger than a stored -10 in
                // the replacement test.
                if(buff.Value > 0)
                {
                    buff.Value *= -1;
                }
                if (m_buffs.ContainsKey(Defined.BuffType.Flame))
                {
                    if (accumulateMaxCount != -1)
                    {
                        // Stacking folds the new amount into the stored buff's Value, so CalcValue
                        // then works from the combined total.
                        m_buffs[buff.type].Value += buff.Value;
                        int hpOld = m_character.hp;
                        int hp = (int)(m_buffs[buff.type].CalcValue(m_character.hp, m_character.hpMax));
                        // hpSub is the signed change CalcValue produces. Offline, hp is written
                        // directly. Online, only the local player reports the delta with an
                        // UpdateHp request, and no hp is changed here for other characters. The
                        // damage number is shown either way.
                        int hpSub = hp - hpOld;

                        m_buffs[buff.type].Init();
                        if (Util.s_offlineMode)
                        {
                            m_character.hp = hp;
                        }
                        else
                        {
                            if (m_character.isLocalPlayer)
                            {
                                wsProtocalManager.Instance.SendRequest(Command.Type.UpdateHp, new object[]{hpSub});
                            }
                        }
                        EffectNumManager.Instance.GenerateEffectDamage(hpSub, m_character.effectPointUpHead.position); 
                    }
                    else
                    {
                        if(buff.Value > m_buffs[buff.type].Value)
                        {
                            RemoveBuff(buff.type);
                            int hpOld = m_character.hp;
                            int hp = (int)(buff.CalcValue(m_character.hp, m_character.hpMax));
                            int hpSub = hp - hpOld;

                            if (Util.s_offlineMode)
                            {
                                m_character.hp = hp;
                            }
                            else
                            {
                                if (m_character.isLocalPlayer)
                                {
                                    wsProtocalManager.Instance.SendRequest(Command.Type.UpdateHp, new object[]{hpSub});
                                }
                            }
                            EffectNumManager.Instance.GenerateEffectDamage(hpSub, m_character.effectPointUpHead.position); 
                        }
                        else
                        {
                            m_buffs[buff.type].Init();
                            // Leaves the switch without a damage number; the stored buff is
                            // refreshed again after the switch.
                            break;
                        }
                    }
                }
                else
                {
                    int hpOld = m_character.hp;
                    int hp = (int)(buff.CalcValue(m_character.hp, m_character.hpMax));
                    int hpSub = hp - hpOld;

                    if (Util.s_offlineMode)
                    {
                        m_character.hp = hp;
                    }
                    else
                    {
                        if (m_character.isLocalPlayer)
                        {
                            wsProtocalManager.Instance.SendRequest(Command.Type.UpdateHp, new object[]{hpSub});
                        }
                    }
                    
                    EffectNumManager.Instance.GenerateEffectDamage(hpSub, m_character.effectPointUpHead.position); 
                }
            }
				break;
            case Defined.BuffType.Heal:
                {
                    if (m_buffs.ContainsKey(Defined.BuffType.Heal))
                    {
                        if (accumulateMaxCount != -1)
                        {
                            // Heal follows the same paths as Flame, without the sign change or the
                            // damage number; the Heal effect plays on every path.
                            m_buffs[buff.type].Value += buff.Value;
                        int hpOld = m_character.hp;
                        int hp = (int)(m_buffs[buff.type].CalcValue(m_character.hp, m_character.hpMax));
                        int hpAdd = hp - hpOld;
                        if (Util.s_offlineMode)
                        {
                            m_character.hp = hp;
                        }
                        else
                        {
                            if (m_character.isLocalPlayer)
                            {
                                wsProtocalManager.Instance.SendRequest(Command.Type.UpdateHp, new object[]{hpAdd});
                            }
                        }
                        m_buffs[buff.type].Init();
                    }
                    else
                    {
                        if(buff.Value > m_buffs[buff.type].Value)
                        {
                            RemoveBuff(buff.type);
                            int hpOld = m_character.hp;
                            int hp = (int)(buff.CalcValue(m_character.hp, m_character.hpMax));
                            int hpAdd = hp - hpOld;

                            if (Util.s_offlineMode)
                            {
                                m_character.hp = hp;
                            }
                            else
                            {
                                if (m_character.isLocalPlayer)
                                {
                                    wsProtocalManager.Instance.SendRequest(Command.Type.UpdateHp, new object[]{hpAdd});
                                }
                            }
                        }
                        else
                        {
                            m_buffs[buff.type].Init();
                        }
                    }
                }
                else
                {
                        int hpOld = m_character.hp;
                        int hp = (int)(buff.CalcValue(m_character.hp, m_character.hpMax));
                        int hpAdd = hp - hpOld;
                        if (Util.s_offlineMode)
                        {
                            m_character.hp = hp;
                        }
                        else
                        {
                            if (m_character.isLocalPlayer)
                            {
                                wsProtocalManager.Instance.SendRequest(Command.Type.UpdateHp, new object[]{hpAdd});
                            }
                        }
                }
                m_character.PlayerEffect("Heal");
                break;
            }
            case Defined.BuffType.DingShiJian:
			{

				// DingShiJian has no immediate effect; its work happens on UpdateBuffs ticks. The
				// empty stacking branch leaves the stored buff to the refresh after the switch.
				if (m_buffs.ContainsKey(buff.type))
				{
					if (accumulateMaxCount != -1)
					{

					}
					else
					{
						if(buff.Value > m_buffs[buff.type].Value)
						{
							RemoveBuff(buff.type);
						}
						else{
							m_buffs[buff.type].Init();
						}
					}
				}
				break;
			}

			case Defined.BuffType.Obtuse:
			{

				if (m_buffs.ContainsKey(Defined.BuffType.Obtuse))
				{
					if (accumulateMaxCount != -1)
					{
						// Raises hitInfo.frequency by a fraction of its current value and keeps
						// the absolute rise in preValue for RemoveBuff. For example, 1.0 with
						// Value 0.5 becomes 1.5, with preValue 0.5.
						float value = m_character.hitInfo.frequency * buff.Value;
						m_buffs[buff.type].preValue += value;
						m_buffs[buff.type].Init();
						m_character.hitInfo.frequency += value;
					}
					else
					{
						if(buff.Value > m_buffs[buff.type].Value)
						{
							RemoveBuff(buff.type);
							buff.preValue = m_character.hitInfo.frequency * buff.Value;
							m_character.hitInfo.frequency += buff.preValue;
						}
						else{
							m_buffs[buff.type].Init();
						}
					}
				}
				else
				{
					buff.preValue = m_character.hitInfo.frequency * buff.Value;
					m_character.hitInfo.frequency += buff.preValue;
				}

				break;
			}

			case Defined.BuffType.Cover:
			{

				if (m_buffs.ContainsKey(Defined.BuffType.Cover))
				{
					if (accumulateMaxCount != -1)
					{
						m_buffs[buff.type].Init();
						// Cover adds a flat Value to defFinal; RemoveBuff subtracts the stored
						// buff's Value.
						m_character.defFinal += buff.Value;
					}
					else
					{
						if(buff.Value > m_buffs[buff.type].Value)
						{
							RemoveBuff(buff.type);
							m_character.defFinal += buff.Value;
						}
						else{
							m_buffs[buff.type].Init();
						}
					}
				}
				else
				{
					m_character.defFinal += buff.Value;
				}
				break;
			}

			case Defined.BuffType.Shield:
			{
				if (m_buffs.ContainsKey(Defined.BuffType.Shield))
				{
					if (accumulateMaxCount != -1)
					{
						m_buffs[buff.type].Init();
						m_character.shieldValue += buff.Value;
					}
					else
					{
						if(buff.Value > m_buffs[buff.type].Value)
						{
							RemoveBuff(buff.type);
							m_character.shieldValue += buff.Value;
						}
						else{
							m_buffs[buff.type].Init();
						}
					}
				}
				else
				{
					// The first Shield sets shieldValue outright rather than adding to it. Later
					// ones add, and RemoveBuff resets it to 0.
					m_character.shieldValue = buff.Value;
				}
				break;
			}

			case Defined.BuffType.GuardRange:
			{

				if (m_buffs.ContainsKey(Defined.BuffType.GuardRange))
				{
					if (accumulateMaxCount != -1)
					{
						// GuardRange adds a flat amount and tracks the running total in preValue
						// for removal.
						float value = buff.Value;
						m_buffs[buff.type].preValue += value;
						m_buffs[buff.type].Init();
						m_character.guardRange += value;
					}
					else
					{
						if(buff.Value > m_buffs[buff.type].Value)
						{
							RemoveBuff(buff.type);
							buff.preValue = buff.Value;
							m_character.guardRange += buff.preValue;
						}
						else{
							m_buffs[buff.type].Init();
						}
					}
				}
				else
				{
					buff.preValue = buff.Value;
					m_character.guardRange += buff.preValue;
				}
				break;
			}

			case Defined.BuffType.MeleeDamage:
			{
				// MeleeDamage adds Value to the multiplier on first application or when stacking;
				// a non-stacking repeat only refreshes. RemoveBuff resets the multiplier to 1
				// instead of subtracting.
				if (!m_buffs.ContainsKey(buff.type) || accumulateMaxCount != -1)
				{
					m_character.MeleeDamageMultiplier += buff.Value;
				}

				break;
			}
			case Defined.BuffType.Cheat:
			{
				// The cast requires the owner to be a Player; any other Character type throws
				// InvalidCastException.
				Player player = (Player)m_character;
				// Keeps the colour but sets alpha to 0, shows cheatModel and hides the face
				// indicator. The hp bar is hidden only on characters that are not the local
				// player. RemoveBuff reverses each step.
				player.SetModelColor(new Color(player.GetModelColor().r, player.GetModelColor().g, player.GetModelColor().b, 0));
				player.cheatModel.SetActive(true);
				player.faceIndicate.SetActive(false);
				if (!player.isLocalPlayer)
				{
					player.SetHpBarVisable(false);
				}
				break;
			}
			case Defined.BuffType.Silenser:
			{		
				if (m_buffs.ContainsKey(Defined.BuffType.Silenser))
				{
					if (accumulateMaxCount != -1)
					{
						// Silenser lowers silenserRate by Value and sums the amounts in preValue,
						// which RemoveBuff adds back.
						m_buffs[buff.type].Init();
						m_buffs[buff.type].preValue += buff.Value;
						m_character.silenserRate -= buff.Value;
					}
					else
					{
						if(buff.Value > m_buffs[buff.type].Value)
						{
							RemoveBuff(buff.type);
							buff.preValue += buff.Value;
							m_character.silenserRate -= buff.Value;
						}
						else{
							m_buffs[buff.type].Init();
						}
					}
				}
				else
				{
					buff.preValue += buff.Value;
					m_character.silenserRate -= buff.Value;
				}

				break;
			}
            case Defined.BuffType.Mark:
            {
                Player player = (Player)m_character;
                // Mark keeps alpha and sets the colour channels to 1; RemoveBuff applies the same
                // colour.
                player.SetModelColor(new Color(1, 1, 1, player.GetModelColor().a));
                break;
            }

			}

			// A type that is still stored, after a refresh or a stack, keeps its existing Buff and
			// the incoming one is dropped. A new type, or one just replaced through RemoveBuff,
			// stores the incoming buff.
			if (m_buffs.ContainsKey(buff.type))
			{
				m_buffs[buff.type].Init();
			}
			else
			{
				m_buffs.Add(buff.type, buff);
			}
		}

		public bool HasBuff(Defined.BuffType type)
		{
			return m_buffs.ContainsKey(type);
		}

		public Buff GetBuff(Defined.BuffType type)
		{
			// Throws KeyNotFoundException for an absent type, so check HasBuff first.
			return m_buffs[type];
		}

		void AddBuffToRemoveList(Defined.BuffType type)
		{
			if (null == m_removeBuffs)
			{
				m_removeBuffs = new List<Defined.BuffType>();
			}

			// Skips duplicates, so a type is queued once even if both RemoveAllDebuff and expiry
			// queue it.
			if (!m_removeBuffs.Contains(type))
			{
				m_removeBuffs.Add(type);
			}
		}

		public void RemoveBuff(Defined.BuffType type)
		{
			// A type that is not active is ignored, so repeat calls do nothing.
			if (m_buffs.ContainsKey(type))
			{
				// Attached effect objects are moved under the shared effect root and deactivated.
				// The list is then cleared, so the buff holds no references to them.
				foreach(GameObject effect in m_buffs[type].effectCallBack)
				{
					if(effect != null)
					{
						effect.transform.parent = BattleBufferManager.s_effectObjectRoot.transform;
						effect.SetActive (false);
					}
				}
				if (null != m_buffs[type] && m_character.isLocalPlayer)
				{
					UIBuffIcons.Instance.RemoveBuffIcon(type);
				}
				m_buffs[type].effectCallBack.Clear();
				// Each case undoes what AddBuff applied for that type: flags are cleared, recorded
				// preValue amounts are returned and reset to 0, and effects stop. Types without a
				// case here, such as Flame and DingShiJian, only lose their effect objects, icon,
				// entry and stack count.
				switch(type)
				{
				case Defined.BuffType.Stun:						
					m_character.isStuck = false;
                	m_character.StopEffect("Stun");
					break;
				case Defined.BuffType.CantMove:
					m_character.isFrozen = false;
                	m_character.StopEffect("CantMove");
					break;
				case Defined.BuffType.Silence:
					m_character.isSilence = false;
                    m_character.StopEffect("Silence");
					break;
                case Defined.BuffType.SlowDown:
					m_character.MoveSpeed += m_buffs[type].preValue;
					m_buffs[type].preValue = 0;
                    m_character.StopEffect("Slowly");
					break;
                case Defined.BuffType.Heal:
                    m_character.StopEffect("Heal");
                    break;
				case Defined.BuffType.Obtuse:
					m_character.hitInfo.frequency -= m_buffs[type].preValue;
					m_buffs[type].preValue = 0;
					break;
				case Defined.BuffType.Cover:
					m_character.defFinal -= m_buffs[type].Value;
					break;
				case Defined.BuffType.Shield:
					m_character.shieldValue = 0;
					break;
				case Defined.BuffType.GuardRange:
					m_character.guardRange -= m_buffs[type].preValue;
					m_buffs[type].preValue = 0;
					break;
				case Defined.BuffType.MeleeDamage:
					m_character.MeleeDamageMultiplier = 1;
					break;
				case Defined.BuffType.Cheat:
				{
					Player player = (Player)m_character;
					player.SetModelColor(new Color(player.GetModelColor().r, player.GetModelColor().g, player.GetModelColor().b, 1));
					player.cheatModel.SetActive(false);
					player.faceIndicate.SetActive(true);
					if (!player.isLocalPlayer)
					{
						player.SetHpBarVisable(true);
					}
					break;
				}	
				case Defined.BuffType.Silenser:
				{		
					m_character.silenserRate += m_buffs[type].preValue;
					break;
				}
                case Defined.BuffType.Mark:
                    Player player1 = (Player)m_character;
                    player1.SetModelColor(new Color(1, 1, 1, player1.GetModelColor().a));
                    break;
				}

				// remove buff
				m_buffs.Remove(type);

				// remove buff accumulate
				if (m_buffAccumulateCount.ContainsKey(type))
				{
					m_buffAccumulateCount.Remove(type);
				}
			}
		}
		public void RemoveAllBuffs()
		{
			// All keys are queued first, because RemoveBuff removes from m_buffs and would break
			// the enumeration. The queue may also hold types that were already waiting.
			foreach(Defined.BuffType key in m_buffs.Keys)
			{
				AddBuffToRemoveList (key);
			}
			for(int i = 0; i < m_removeBuffs.Count; i++)
			{
				RemoveBuff (m_removeBuffs [i]);
			}
			// Both collections are cleared afterwards; RemoveBuff has already dropped the stack
			// counts type by type.
			m_buffs.Clear();
			m_removeBuffs.Clear();
		}

        public void UpdateBuffs()
        {

            // Periodic work runs only when a buff's isMilitate reports true, but expiry is checked
            // for every buff on every call.
            foreach(Buff buff in m_buffs.Values)
            {
                if (buff.isMilitate())
                {
                    switch (buff.type)
                    { 
                    case Defined.BuffType.Heal:
                    case Defined.BuffType.Flame:
                            // Heal and Flame ticks use the same hp path as AddBuff: offline, hp is
                            // written directly; online, only the local player sends the delta.
                            int hpOld = m_character.hp;
                            int hp = (int)(buff.CalcValue(m_character.hp, m_character.hpMax));
                            int hpSub = hp - hpOld;
                        if (Util.s_offlineMode)
                            {
                                m_character.hp = hp;
                            }
                            else
                            {
                                if (m_character.isLocalPlayer)
                                {
                                    wsProtocalManager.Instance.SendRequest(Command.Type.UpdateHp, new object[]{hpSub});
                                }
                            }
                            break;
                        case Defined.BuffType.DingShiJian:
                            // DingShiJian plays an effect for 2 seconds, then applies CalcValue to
                            // every ally within 4 units except the owner. It writes their hp
                            // directly in either mode.
                            BattleBufferManager.Instance.PlayEffectFromBuffer(Defined.EFFECT_TYPE.he_skill_03_03, m_character.effectPoint.transform.position, 2f);
                            OMH2ActiveObject[] oaoArray = m_character.GetAlliansInRange(m_character.GetTransform().position, 4f);
                            if (oaoArray != null)
                            {
                                for (int i = 0; i < oaoArray.Length; i++)
                                {
                                    if (oaoArray[i] != m_character)
                                    {
                                        int teamHpOld = oaoArray[i].hp;
                                        int teamHp = (int)(buff.CalcValue(oaoArray[i].hp, oaoArray[i].hpMax));
                                        int teamHpSub = teamHp - teamHpOld;
                                        oaoArray[i].hp = teamHp;

                                    }
                                }
                            }

                            break;
                    }
                }
                if(buff.isOver())
                {
                    AddBuffToRemoveList(buff.type);
                }
            }

            // Expired and previously queued types are removed after the loop, then the queue is
            // emptied.
            for(int i = 0; i < m_removeBuffs.Count; i++)
            {
                RemoveBuff (m_removeBuffs [i]);
            }
            m_removeBuffs.Clear (); 
        }
	}
}
