/*
 * Item controller for handheld melee items. Selection spawns the in-hand model and plays idle.
 * Attack starts a MeleeAttack player action, whose OnAttackTime callback performs the hit. The hit
 * raycasts a short distance from the screen centre, finds an IHitable directly or through a
 * HitableReference, and plays a sound for the surface material. Torch items return before any
 * attack.
 */
using Controllers;
using Controllers.PlayerActions;
using Controllers.World.Base;
using Models.Items;
using Models.MapConstructions;
using Models.PlayerItems.HandsControllers;
using Models.PlayerItems.ItemControllers;
using UI.HUD;
using UnityEngine;
using Models.Items.SpecialItems;
using NGUI.Scripts.Internal;

namespace Models.PlayerItems.ItemControllers
{
    public class MeleeItemController : BaseItemController
    {
        /// <summary>
        /// Reach of the melee raycast, in world units.
        /// </summary>
        private const float MELEE_ATTACK_DISTANCE = 3f;

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            Player.Interface.MainHud.SwitchHudMode(MainHudMode.Simple);
        }

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            var item = itemHolder.Item as ItemHandy;
            HandsController.InstantiatedWeapon =
                GameResourcesManager.InstantiateFromReferenceScaleSaving(item.InHandPrefab,
                    HandsController.WeaponPlacer);
            HandsController.SetAnimation(HandsAnimationType.Idle);
        }

        /// <summary>
        /// Replaces the player's current action with a new MeleeAttack and subscribes
        /// OnMeleeAttack, so damage lands at the action's attack time rather than on the click.
        /// </summary>
        public override void AttackClicked()
        {
            base.AttackClicked();

            if (SelectedItem.Item is ItemTorch)
            {
                return;
            }

            HandsController.SetAnimation(HandsAnimationType.Attack);

            Player.CurrentPlayerAction = new MeleeAttack();
            Player.CurrentPlayerAction.Init();
            ((MeleeAttack)Player.CurrentPlayerAction).OnAttackTime += OnMeleeAttack;
        }

        /// <summary>
        /// Runs only while an item is selected and has DamagePoints above 0. The target takes one
        /// Hit with the item. If it is an IDamageable that asks to show damage, the log shows its
        /// current health over its maximum, for example 40/100. A miss, or a hit on something that
        /// is not hitable, plays the air sound.
        /// </summary>
        private void OnMeleeAttack()
        {
            PlayerViewController player = GameManager.LevelManager.Player;
            if (SelectedItem != null && SelectedItem.Item.DamagePoints > 0)
            {
                Ray ray = player.PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

                RaycastHit hit;
                if (player.RaycastIgnorePlayer(ray, out hit, MELEE_ATTACK_DISTANCE))
                {
                    if (hit.collider != null)
                    {
                        GameObject go = hit.collider.gameObject;

                        IHitable hitable = go.GetComponent<IHitable>();
                        if (hitable == null)
                        {
                            // Falls back to the object that a HitableReference points to, for
                            // colliders whose hitable component is on another object.
                            HitableReference reference = go.GetComponent<HitableReference>();
                            if (reference != null)
                                hitable = reference.HitableObject.GetComponent<IHitable>();
                        }

                        if (hitable != null)
                        {
                            MaterialType materialType = hitable.GetMaterialType();

                            PlayHitSound(materialType);

                            hitable.Hit(SelectedItem.Item, 1);

                            if(hitable != null)
                            { 
                                var damageable = hitable as IDamageable;
                                if (damageable != null && damageable.NeedShowDamage())
                                { 
                                    string text = damageable.GetHp() + "/" + damageable.GetMaxHp();
                                    player.Interface.MainHud.ShowLogText(text);
                                }
                            }
                        }
                        else
                        {
                            PlayHitSound(MaterialType.None);
                        }
                    }
                }
                else
                {
                    PlayHitSound(MaterialType.None);
                }
            }
        }

        /// <summary>
        /// Plays a sound only for ItemTool items and only for Wood, Stone, Meat and None. Other
        /// materials and non-tool items make no sound.
        /// </summary>
        private void PlayHitSound(MaterialType matType)
        {
            var equipedHandyItem = SelectedItem.Item as ItemTool;
            if(equipedHandyItem != null)
            { 
                if (matType == MaterialType.Wood)
                    GameManager.SoundManager.PlayGameFx(equipedHandyItem.AttackWoodSound);

                if (matType == MaterialType.Stone)
                    GameManager.SoundManager.PlayGameFx(equipedHandyItem.AttackStoneSound);

                if (matType == MaterialType.Meat)
                    GameManager.SoundManager.PlayGameFx(equipedHandyItem.AttackBodySound);

                if (matType == MaterialType.None)
                    GameManager.SoundManager.PlayGameFx(equipedHandyItem.AttackAirSound);
            }
        }

        public override void ManualUpdate(float deltaTime)
        {
            base.ManualUpdate(deltaTime);
        }
    }
}
