/*
 * Holds one melee slot and one ranged slot for a character, along with the weapon currently shown
 * in the skeleton's "weapon" slot. Picking up a weapon drops the old one from that slot at the
 * pickup's position and reactivates it in the world. The new weapon is bound to the holder, and
 * its world object is hidden. A ranged pickup of the same type as the current one only transfers
 * ammunition. OnUpdate ticks both weapons' cooldowns.
 */
using UnityEngine;

namespace TALTATOR {
    /// <summary>
    /// 武器管理类
    /// </summary>
    public class WeaponManager {
        //武器持有者
        public Character m_character = null;

        //当前使用近战武器
        private Weapon m_currentMeleeWeapon = null;
        //当前使用远程武器
        private Weapon m_currentRangedWeapon = null;

        /// <summary>
        /// The weapon drawn on the skeleton; it is changed only through CurrentUseWeapon so the
        /// sprite stays in sync.
        /// </summary>
        Weapon m_currentUseWeapon;

        /// <summary>
        /// Added to the skeleton object with attachOnStart off, so sprites attach only when
        /// Weapon.AttachSprite calls Attach.
        /// </summary>
        public Spine.Unity.Modules.SpriteAttacher m_spriteAttacher;

        //子弹缓冲池
        public OMH2ObjectBuffer m_commonBulletsBuffer = null;
        public OMH2ObjectBuffer m_explosiveBulletsBuffer = null;
        //武器管理构造函数
        public WeaponManager(Character character) {
            this.m_character = character;
            this.m_spriteAttacher = this.m_character.GetSkeletonAnimation().gameObject.AddComponent<Spine.Unity.Modules.SpriteAttacher>();
            m_spriteAttacher.attachOnStart = false;
        }

        /// <summary>
        /// 当前使用的近战武器
        /// </summary>
        public Weapon CurrentMeleeWeapon
        {
            get
            {
                return m_currentMeleeWeapon;
            }
            set
            {
                m_currentMeleeWeapon = value;
            }
        }

        /// <summary>
        /// 当前使用的远程武器
        /// </summary>
        public Weapon CurrentRangedWeapon
        {
            get
            {
                return m_currentRangedWeapon;
            }
            set
            {
                m_currentRangedWeapon = value;
            }
        }

        /// <summary>
        /// 当前插口使用的武器
        /// </summary>
        public Weapon CurrentUseWeapon
        {
            get
            {
                return m_currentUseWeapon;
            }
            set
            {
                // Assigning the same weapon again does nothing; a change reattaches the "weapon"
                // slot, and null passes a null sprite to clear the slot.
                if (m_currentUseWeapon != value)
                {
                    m_currentUseWeapon = value;
                    if (value == null)
                    {
                        Spine.Unity.Modules.SpriteAttachmentExtensions.AttachUnitySprite(this.m_character.GetSkeletonAnimation().Skeleton, "weapon",
                        null, "Spine/Skeleton", true);
                    }
                    else
                    {
                        Spine.Unity.Modules.SpriteAttachmentExtensions.AttachUnitySprite(this.m_character.GetSkeletonAnimation().Skeleton, "weapon",
                            m_currentUseWeapon.Sprite, "Spine/Skeleton", true);
                    }

                }
            }
        }

        /// <summary>
        /// 改变近战武器
        /// </summary>
        /// <param name="newWeapon">更换的武器</param>
        public void ChangeMeleeWeapon(Weapon newWeapon)
        {
            if (m_currentMeleeWeapon != null)   //抛掉当前近战武器   
            {
                // The in-use slot is switched before the old weapon loses its manager, and only
                // when the old melee weapon was the one in use.
                if (CurrentUseWeapon == m_currentMeleeWeapon)
                {
                    CurrentUseWeapon = newWeapon;
                }
                m_currentMeleeWeapon.m_weaponManager = null;

                // The dropped weapon is placed where the new one lay, which swaps their world
                // positions.
                Vector3 position = newWeapon.GetTransform.position;
                m_currentMeleeWeapon.GetTransform.position = position;

                m_currentMeleeWeapon.isActive = true;
                m_currentMeleeWeapon.GetGameObject.SetActive(true);
                m_currentMeleeWeapon.minimapIndicate.SetPosition(position);
            }
            else if (CurrentUseWeapon == null)   //没装备近战武器
            {
                CurrentUseWeapon = newWeapon;
            }

            //装备新近战武器
            m_currentMeleeWeapon = newWeapon;
            // The new weapon's hits name this character as their source, and isServer follows
            // whether the character is the local player.
            m_currentMeleeWeapon.m_hitinfo.source = m_character;
            m_currentMeleeWeapon.m_hitinfo.isServer = m_character.isLocalPlayer;
            m_currentMeleeWeapon.m_weaponManager = this;

            // Equipped weapons are hidden from the world and the minimap until dropped.
            m_currentMeleeWeapon.isActive = false;
            m_currentMeleeWeapon.GetGameObject.SetActive(false);
            m_currentMeleeWeapon.minimapIndicate.GetGameObject().SetActive(false);
        }

        /// <summary>
        ///  改变远程武器
        /// </summary>
        /// <param name="newWeapon"></param>
        public void ChangeRangedWeapon(Weapon newWeapon)   //装备不同类型及相同武器
        {
            if (m_currentRangedWeapon != null)  //抛掉当前远程武器
            {
                // Picking up the same type fills the current weapon only up to its free space,
                // e.g. max 30 with 20 remaining and a pickup holding 15 moves 10 and leaves 5.
                if (m_currentRangedWeapon.type == newWeapon.type)      //捡起的装备与 当前装备类型相同
                {
                    int ammunition = newWeapon.m_remainingAmmunition <= (m_currentRangedWeapon.m_maxAmmunition - m_currentRangedWeapon.m_remainingAmmunition) ?
                     newWeapon.m_remainingAmmunition : m_currentRangedWeapon.m_maxAmmunition - m_currentRangedWeapon.m_remainingAmmunition;
                    m_currentRangedWeapon.AddAmmunition(ammunition);
                    newWeapon.m_remainingAmmunition -= ammunition;
                    // A pickup emptied by the transfer is deactivated; one with ammunition left
                    // stays in the world and on the minimap.
                    if (newWeapon.m_remainingAmmunition <= 0)
                    {
                        newWeapon.GetGameObject.SetActive(false);
                    }
                    else
                    {
                        Vector3 position = newWeapon.GetTransform.position;
                        newWeapon.GetTransform.position = position;

                        newWeapon.GetGameObject.SetActive(true);
                        newWeapon.minimapIndicate.SetPosition(position);
                    }
                    // A same-type pickup never replaces the equipped weapon, so the equip steps
                    // below are skipped.
                    return;
                }
                else                                                 //捡起的装备与 当前装备类型不同
                {
                    if (CurrentUseWeapon == m_currentRangedWeapon)
                    {
                        CurrentUseWeapon = newWeapon;
                    }
                    m_currentRangedWeapon.m_weaponManager = null;

                    Vector3 position = newWeapon.GetTransform.position;
                    m_currentRangedWeapon.GetTransform.position = position;

                    m_currentRangedWeapon.isActive = true;
                    m_currentRangedWeapon.GetGameObject.SetActive(true);
                    m_currentRangedWeapon.minimapIndicate.SetPosition(position);
                }
            }
            else if (CurrentUseWeapon == null)   //没装备远程武器
            {
                CurrentUseWeapon = newWeapon;
            }

            //装备新远程武器
            m_currentRangedWeapon = newWeapon;
            m_currentRangedWeapon.m_hitinfo.source = m_character;
            m_currentRangedWeapon.m_hitinfo.isServer = m_character.isLocalPlayer;
            m_currentRangedWeapon.m_weaponManager = this;

            m_currentRangedWeapon.isActive = false;
            m_currentRangedWeapon.GetGameObject.SetActive(false);
            m_currentRangedWeapon.minimapIndicate.GetGameObject().SetActive(false);

            // Only the local player's HUD shows the new weapon's ammunition.
            if (m_character.isLocalPlayer)
            {
                UISurvivalModeManager.Instance.SetShootClip(m_currentRangedWeapon.m_remainingAmmunition, m_currentRangedWeapon.m_maxAmmunition);
            }
        }

        /// <summary>
        /// 更新武器管理内容
        /// </summary>
        public void OnUpdate(float deltaTime)
        {
            // Either slot may be empty, so each is checked before its cooldown is ticked.
            if (m_currentMeleeWeapon != null)
            {
                m_currentMeleeWeapon.OnUpdate(deltaTime);
            }
            if (m_currentRangedWeapon != null)
            {
                m_currentRangedWeapon.OnUpdate(deltaTime);
            }
        }
    }
}
