/*
 * Turns Spine animation events on the same object into game actions for the Character set through
 * CharacterHandle, which must be set before the first event because OnEvent reads it without a
 * check. Start subscribes OnEvent to the SkeletonAnimation state's Event. OnEvent trims the event
 * name at its first underscore and dispatches Hit, Bullet, PlayEffect and PlayStep. Outside
 * Survival mode, a skill attack marks skillHit instead of dealing Hit damage, and marks it as well
 * as emitting on Bullet.
 */
using UnityEngine;
using Spine.Unity;

namespace TALTATOR
{
	public class SkeletonAnimationEvents : MonoBehaviour {
		Character		m_characterHandle;

		SkeletonAnimation 	m_skeletonAnimation;

		// Use this for initialization
		void Start() {
			m_skeletonAnimation = gameObject.GetComponent <SkeletonAnimation>();
			if (m_skeletonAnimation != null) {
				m_skeletonAnimation.state.Event += OnEvent;
			}
		}

		public Character CharacterHandle {
			get {
				return m_characterHandle;
			}
			set {
				m_characterHandle = value;
			}
		}


		void OnEvent(Spine.TrackEntry trackEntry, Spine.Event e) {
			string eventName = e.Data.Name;
			// A name such as "Hit_2" becomes "Hit", so suffixed event variants share one case;
			// names without "_" stay whole.
			if (eventName.Contains("_")) {
				eventName = e.Data.Name.Substring(0, e.Data.Name.IndexOf("_"));
			}

			string eventString = e.String;
			string type = string.Empty;
			string effectType = string.Empty;
			string effectKey = string.Empty;
			string bone = string.Empty;

			Vector3 position = m_characterHandle.GetTransform().position;
			// An event string may end in "@" plus a bone name. For example, "s|x|Glow@hand" leaves
			// "s|x|Glow" and adds the local x and y of bone "hand" to the character's position.
			if (eventString.Contains("@")) {
				bone = eventString.Substring(eventString.IndexOf("@") + 1);	
				eventString = eventString.Substring(0, eventString.IndexOf("@"));

				SkeletonAnimation skeletonAnim = m_characterHandle.GetSkeletonAnimation();
				Spine.Bone childBone = skeletonAnim.skeleton.FindBone(bone);
				position += new Vector3(childBone.x, childBone.y);
			}

			switch (eventName) {
				case "Hit":
					DoHit ();
					break;

				case "Bullet":
					DoBullet();
					break;

				case "PlayEffect":
					// A first field "s" means contents[2] names one of the character's own
					// EffectControl entries; any other first field makes contents[1] a key for the
					// shared effectPlayManager. With a single field nothing plays, but
					// DoPlayEffect still runs.
					string[] contents = eventString.Split(new char[] { '|' });
					type = contents[0];
					if (contents.Length > 1) {
						effectType = contents[1];

						if (type == "s") { //角色特效
							effectKey = contents[2];
							EffectControl effect = m_characterHandle.GetEffectControl(effectKey);
							if (effect != null) {
								effect.PlayEffect();
							}
						}
						else { //通用特效
							effectKey = effectType;
							m_characterHandle.effectPlayManager.PlayEffect(effectKey, true);
						}
					}
					DoPlayEffect();
					break;

				case "PlayStep":
					if (m_characterHandle.isInGrass) {
						m_characterHandle.audioManager.PlayAudio(Defined.SOUND_STEPGRASS);
					}
					else if (m_characterHandle.isInSand) {
						m_characterHandle.audioManager.PlayAudio(Defined.SOUND_STEPSAND);
					}
					else if (m_characterHandle.isInTrap) {
						m_characterHandle.audioManager.PlayAudio(Defined.SOUND_STEPPOISON);
					}
					else if (m_characterHandle.isInWater) {
						m_characterHandle.audioManager.PlayAudio(Defined.SOUND_STEPWATER);

						// This applies only to characters other than the local player, and only
						// within the water-step sound's maxDistance. Squared distances are
						// compared, so a maxDistance of 10 passes while the squared gap is under
						// 100.
						TAudioEffectRandom audioEffect = m_characterHandle.audioManager.GetAudioEffectRandom(Defined.SOUND_STEPWATER);
						if (audioEffect != null && m_characterHandle != GameLogic.Instance.player) {
							float sqrDist = (m_characterHandle.GetTransform().position - GameLogic.Instance.player.GetTransform().position).sqrMagnitude;
							if (sqrDist < audioEffect.maxDistance * audioEffect.maxDistance) {
								//踩水时会出现的玩家位置指示效果
								Buff buff = new Buff(Defined.BuffType.Visiable, 0, 1, 1, true);
								IBuffManager buffManager = m_characterHandle.GetBuffManager();
								buffManager.AddBuff(buff, -1);
							}
						}
					}
					else {
						m_characterHandle.audioManager.PlayAudio(Defined.SOUND_STEP);
					}
					break;
			}

		}


		void DoHit() {
			// Outside Survival, a skill attack sets skillHit and deals no damage here; a normal
			// hit needs a lockedTarget.
			if (DataCenter.State().customConfig.gameMode != Defined.GameMode.Survival) {
				if(m_characterHandle.skillAttack) {
					m_characterHandle.skillHit = true;
				}
				else {
					if (m_characterHandle.lockedTarget != null) {
						if (m_characterHandle.AttackType == Defined.AttackType.Sector) {
							// A sector hit uses attackRange plus 0.5 and an angle of 22.5, aimed
							// from the character toward the locked target.
							OMH2ActiveObject[] enemies = m_characterHandle.GetEnemiesInSector(m_characterHandle.GetTransform().position, m_characterHandle.attackRange + 0.5f, m_characterHandle.lockedTarget.GetTransform().position - m_characterHandle.GetTransform().position, 22.5f);
							if (enemies != null) {
								for (int i = 0; i < enemies.Length; i++) {
									if (enemies[i].OnHit(m_characterHandle.GetHitInfo()).isHit) {
										
									}
								}
							}
						}
						else {
							
							Vector3 meleePos = m_characterHandle.lockedTarget.GetMeleePoint(m_characterHandle);
							float distance = (meleePos - m_characterHandle.GetTransform().position).sqrMagnitude;
							// Other attack types hit only the locked target, and only when its
							// melee point for this attacker lies within attackRange. Squared
							// values are compared, so a range of 2 allows a squared distance up to
							// 4.
							if (distance <= m_characterHandle.attackRange * m_characterHandle.attackRange) {
								m_characterHandle.lockedTarget.OnHit(m_characterHandle.GetHitInfo());
							}
						}
					}
				
				}
		
			} else {
				// In Survival, with no melee weapon the character punches: each non-null enemy
				// within a MELEE_ANGLE sector of attackRange along the facing direction is hit.
				// The fist sound plays once even when nothing is found; with a melee weapon, its
				// Fire is used instead.
				if (m_characterHandle.m_weaponManager.CurrentMeleeWeapon == null) {
					Vector3 pos = m_characterHandle.GetGameObject().transform.position;
				
					OMH2ActiveObject[] enemies = m_characterHandle.GetEnemiesInSector(pos, m_characterHandle.attackRange, m_characterHandle.FaceDirection.normalized, Defined.MELEE_ANGLE);
					if (enemies != null) {
						for (int i = 0; i < enemies.Length; i++) {
							OMH2ActiveObject o = enemies [i];
							if (o != null) {
								HitInfo hitInfo = m_characterHandle.GetHitInfo ();

								if (m_characterHandle.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_PLAYER) {
									Player player = (Player)m_characterHandle;
									if (player.avatarType == Defined.AvatarType.batMan) {
										// For a batMan player, the value of avatar data entry 6 is
										// added to the damage before each enemy's OnHit.
										DataConf.Conf_AvatarData player_avatar = DataCenter.Conf ().GetAvatarData (6);
										hitInfo.damage += player_avatar.value;
									}
								}

								o.OnHit (hitInfo);
							}
						}
					}
					m_characterHandle.audioManager.PlayAudio(Defined.SOUND_FIST);
				} else {
					m_characterHandle.m_weaponManager.CurrentMeleeWeapon.Fire();
				}
			}



		}

		void DoBullet() {
			if (DataCenter.State().customConfig.gameMode != Defined.GameMode.Survival) {
				if(m_characterHandle.skillAttack) {
					m_characterHandle.skillHit = true;
				}
				// In Survival, this method does nothing. Otherwise, a skill attack still emits a
				// bullet at lockedTarget after setting skillHit.
				m_characterHandle.EmitBullet(m_characterHandle.lockedTarget, -1);
			}
		}

		void DoPlayEffect() {
			// This runs after every PlayEffect event, even one with no effect fields, and during a
			// skill attack sets both skill flags.
			if(m_characterHandle.skillAttack) {
				m_characterHandle.skillPlayEffect = true;
				m_characterHandle.skillHit = true;
			}
		}
	}
}
