/*
 * Turns collisions on each pickup object into pickups. On entry, offline mode either picks the
 * item up at once or stores a pending pickup in GameLogic and shows a UI prompt. Online mode makes
 * the same choices for the local player only, sending GameGetItem requests instead of picking up.
 * Heal points are skipped on entry and handled in OnTriggerStay, where a timer must run up to the
 * item's duration while the local player stays inside. OnTriggerExit resets that timer and hides
 * the prompt that entry showed. Every handler returns at once until CreateItem sets gameItem.
 */
using UnityEngine;
using TALTATOR;

namespace TALTATOR
{
    public class GameItemTrigger : MonoBehaviour
    {
        public GameItem gameItem { set; get; }

        /// <summary>
        /// Counts the seconds the local player has stood in this heal point. It is reset on exit;
        /// on completion the object is deactivated instead.
        /// </summary>
        float m_timer = 0;

        private void OnTriggerEnter(Collider other)
        {
            if (gameItem == null)
            {
                return;
            }

            if (gameItem.type == Defined.ItemType.HealPoint)
            {
                return;
            }

            // Reaches the game object behind the collider through its OMH2BindObject; dead actors
            // are ignored.
            OMH2BindObject bo = other.gameObject.GetComponent<OMH2BindObject>();
            OMH2ActiveObject ao = (bo.GetObject() as OMH2ActiveObject);

            if (!ao.Alive())
            {
                return;
            }

            // In offline mode any character that touches the item is handled, not only the local
            // player.
            if (Util.s_offlineMode)
            {
                if (ao.objectType == Defined.ObjectType.Character)
                {
                    //单机模式
                    Player character = ao as Player;

                    if (gameItem.isWeapon)
                    {
                        // When the character already holds a melee weapon, the new one becomes the
                        // pending melee pickup and the prompt shows its ammunition.
                        if (gameItem.isMeleeWeapon && character.m_weaponManager.CurrentMeleeWeapon != null)
                        {
                            GameLogic.Instance.CurrentPickupMelee = (gameItem as Weapon);

                            UISurvivalModeManager.Instance.SetMeleePickupShow(true, gameItem.IconSprite, GameLogic.Instance.CurrentPickupMelee.m_remainingAmmunition, GameLogic.Instance.CurrentPickupMelee.m_maxAmmunition);
                        }
                        else if (!gameItem.isMeleeWeapon && character.m_weaponManager.CurrentRangedWeapon != null)
                        {
                            // A same-type weapon that is not full is taken at once to refill
                            // ammunition. A full one, or one of another type, prompts a swap:
                            // 20/30 picks up, 30/30 prompts.
                            if (gameItem.type == character.m_weaponManager.CurrentRangedWeapon.type && character.m_weaponManager.CurrentRangedWeapon.m_remainingAmmunition < character.m_weaponManager.CurrentRangedWeapon.m_maxAmmunition)
                            {
                                //捡弹药
                                character.GetItem(gameItem);
                            }
                            else
                            {
                                GameLogic.Instance.CurrentPickupShoot = (gameItem as Weapon);

                                UISurvivalModeManager.Instance.SetShootPickupShow(true, gameItem.IconSprite, GameLogic.Instance.CurrentPickupShoot.m_remainingAmmunition, GameLogic.Instance.CurrentPickupShoot.m_maxAmmunition);
                            }
                        }
                        else
                        {
                            // When the character has no weapon of that kind, it picks the weapon
                            // up directly.
                            character.GetItem(gameItem);
                        }
                    }
                    else
                    {
                        // Non-weapon items fill slot 0, then slot 1. When both slots are taken,
                        // the item becomes the pending pickup and the prompt is enabled.
                        if (character.currentItem[0] == null)
                        {
                            //第一栏是空 捡起来
                            character.GetItem(gameItem, 0);
                        }
                        else if (character.currentItem[1] == null)
                        {
                            //第二栏是空 捡起来
                            character.GetItem(gameItem, 1);
                        }
                        else
                        {
                            //提示捡
                            GameLogic.Instance.CurrentPickupItem = gameItem;
                            UISurvivalModeManager.Instance.SetItemPickupEable(true);
                        }
                    }
                }
            }
            else
            {
                //网络模式
                if (ao.objectType == Defined.ObjectType.Character)
                {
                    Player character = ao as Player;
                    // In network mode only the local player acts, and pickups go through server
                    // requests rather than GetItem.
                    if (character.isLocalPlayer)
                    {
                        if (gameItem.isWeapon)
                        {
                            if (gameItem.isMeleeWeapon && character.m_weaponManager.CurrentMeleeWeapon != null)
                            {
                                GameLogic.Instance.CurrentPickupMelee = (gameItem as Weapon);

                                UISurvivalModeManager.Instance.SetMeleePickupShow(true, gameItem.IconSprite, GameLogic.Instance.CurrentPickupMelee.m_remainingAmmunition, GameLogic.Instance.CurrentPickupMelee.m_maxAmmunition);
                            }
                            else if (!gameItem.isMeleeWeapon && character.m_weaponManager.CurrentRangedWeapon != null)
                            {
                                // Unlike offline mode, a same-type weapon with full ammunition
                                // produces neither a request nor a prompt.
                                if (gameItem.type == character.m_weaponManager.CurrentRangedWeapon.type)
                                {
                                    if (character.m_weaponManager.CurrentRangedWeapon.m_remainingAmmunition < character.m_weaponManager.CurrentRangedWeapon.m_maxAmmunition)
                                    {
                                        //捡弹药
                                        wsProtocalManager.Instance.SendRequest(Command.Type.GameGetItem, gameItem.Id, -1);
                                    }
                                }
                                else
                                {
                                    GameLogic.Instance.CurrentPickupShoot = (gameItem as Weapon);

                                    UISurvivalModeManager.Instance.SetShootPickupShow(true, gameItem.IconSprite, GameLogic.Instance.CurrentPickupShoot.m_remainingAmmunition, GameLogic.Instance.CurrentPickupShoot.m_maxAmmunition);
                                }
                            }
                            else
                            {
                                // Weapon requests pass -1 as the slot, while item requests pass 0
                                // or 1.
                                wsProtocalManager.Instance.SendRequest(Command.Type.GameGetItem, gameItem.Id, -1);
                            }
                        }
                        else
                        {
                            if (character.currentItem[0] == null)
                            {
                                //第一栏是空 捡起来
                                wsProtocalManager.Instance.SendRequest(Command.Type.GameGetItem, gameItem.Id, 0);
                            }
                            else if (character.currentItem[1] == null)
                            {
                                //第二栏是空 捡起来
                                wsProtocalManager.Instance.SendRequest(Command.Type.GameGetItem, gameItem.Id, 1);
                            }
                            else
                            {
                                //提示捡
                                GameLogic.Instance.CurrentPickupItem = gameItem;
                                UISurvivalModeManager.Instance.SetItemPickupEable(true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only heal points are handled here, and only for a living local player standing inside.
        /// </summary>
        private void OnTriggerStay(Collider other)
        {
            if (gameItem == null)
            {
                return;
            }

            if (gameItem.type != Defined.ItemType.HealPoint)
            {
                return;
            }

            OMH2BindObject bo = other.gameObject.GetComponent<OMH2BindObject>();
            // This handler casts the object to Character, where the other handlers cast to Player.
            Character character = (bo.GetObject() as Character);

            if (!character.isLocalPlayer)
            {
                return;
            }

            if (!character.Alive())
            {
                return;
            }

            m_timer += Time.deltaTime;
            // The slider shows elapsed time over duration: with duration 5, after 2 s it shows
            // 0.4. healPointId is refreshed every frame while the player stands inside.
            UISurvivalModeManager.Instance.ShowHealPointSlider(m_timer / (float)gameItem.duration);
            character.healPointId = gameItem.Id;

            //是否超时
            if (m_timer >= gameItem.duration)
            {
                // In offline mode the item is removed from the manager and disposed before
                // gameItem is cleared. Clearing it makes every later callback return early.
                if (Util.s_offlineMode)
                {
                    character.PlayerEffect("LightGreen");
                    GameLogic.Instance.GameItemManager.DeleteItem(gameItem.Id);
                    gameItem.Dispose();
                    gameItem = null;
                }
                else
                {
                    // In online mode the heal is requested from the server with slot -1, and the
                    // item stays registered here.
                    wsProtocalManager.Instance.SendRequest(Command.Type.GameGetItem, gameItem.Id, -1);
                }

                UISurvivalModeManager.Instance.DisableHealPointSlider();
                // Deactivating this object stops further trigger callbacks, so completion runs
                // once.
                this.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Acts only for the local player and, unlike entry, does not check Alive.
        /// </summary>
        private void OnTriggerExit(Collider other)
        {
            if (gameItem == null)
            {
                return;
            }

            OMH2BindObject bo = other.gameObject.GetComponent<OMH2BindObject>();
            OMH2ActiveObject ao = (bo.GetObject() as OMH2ActiveObject);

            if (ao.objectType == Defined.ObjectType.Character)
            {
                Player character = ao as Player;
                if (character.isLocalPlayer)
                {
                    if (gameItem.type == Defined.ItemType.HealPoint)
                    {
                        m_timer = 0;
                        UISurvivalModeManager.Instance.DisableHealPointSlider();
                    }
                    else if (gameItem.isWeapon)
                    {
                        // The weapon prompt is hidden only when the pending pickup is this item,
                        // so leaving a different weapon keeps the current prompt.
                        if (GameLogic.Instance.CurrentPickupMelee == gameItem)
                        {
                            UISurvivalModeManager.Instance.SetMeleePickupShow(false, null);
                        }
                        else if (GameLogic.Instance.CurrentPickupShoot == gameItem)
                        {
                            UISurvivalModeManager.Instance.SetShootPickupShow(false, null);
                        }
                    }
                    else
                    {
                        // For non-weapon items the prompt is disabled whichever item is pending;
                        // CurrentPickupItem is not cleared here.
                        UISurvivalModeManager.Instance.SetItemPickupEable(false);
                    }
                }
            }
        }
    }
}
