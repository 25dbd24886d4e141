/*
 * Handles a hatchet on the raft. A click plays the swing animation and starts a MeleeAttack
 * action, and the actual hit is resolved later, when that action raises OnAttackTime. The hit
 * casts a 3-unit ray from the screen centre and damages an IHitable found on the collider or
 * through a HitableReference. A garden bed on the raft gets its own separate reaction.
 */
using Controllers;
using Controllers.CraftResources;
using Controllers.PlayerActions;
using Controllers.World.Base;
using UnityEngine;

namespace Models.PlayerItems.ItemControllers
{
    public class RaftHatchetController : BaseItemController
    {
        private HandsControllers.RaftNoHands _raftHands;

        private const float MELEE_ATTACK_DISTANCE = 3f;

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            Player.Interface.MainHud.SwitchHudMode(UI.HUD.MainHudMode.Simple);
            _raftHands = HandsController as HandsControllers.RaftNoHands;
        }

        protected override void OnItemWasSelected(Controllers.World.Base.ItemHolder itemHolder)
        {
        }

        public override void AttackClicked()
        {
            base.AttackClicked();
            _raftHands.WeaponAnimation.Play("attack");
            // The new action replaces whatever action the player had. Init runs before the handler
            // is attached.
            Player.CurrentPlayerAction = new MeleeAttack();
            Player.CurrentPlayerAction.Init();
            (Player.CurrentPlayerAction as MeleeAttack).OnAttackTime += OnMeleeAttack;
        }

        private void OnMeleeAttack()
        {
            PlayerViewController player = GameManager.LevelManager.Player;
            Ray ray = player.PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hit;

            if (player.RaycastIgnorePlayer(ray, out hit, MELEE_ATTACK_DISTANCE))
            {
                if (hit.collider != null)
                {
                    var hitedObject = hit.collider.gameObject;

                    IHitable damagedObject = hitedObject.GetComponent<IHitable>();
                    if (damagedObject == null)
                    {
                        // Falls back to a HitableReference when the struck collider does not carry
                        // IHitable itself.
                        var reference = hitedObject.GetComponent<HitableReference>();
                        if (reference != null)
                        {
                            damagedObject = reference.HitableObject.GetComponent<IHitable>();
                        }
                    }

                    if (damagedObject != null)
                    {
                        MaterialType materialType = damagedObject.GetMaterialType();

                        PlayHitSound(materialType);
                        // Each hit passes the selected item and a value of 1.
                        damagedObject.Hit(SelectedItem.Item, 1f);
                    }
                    // This check is independent of IHitable, so an object can both take the hit
                    // and react as a garden bed.
                    var raft = hitedObject.GetComponent<Controllers.CraftResources.RaftInteractiveTreeGardenBed>();
                    if (raft != null)
                    {
                        raft.OnHit(player);
                    }
                }
            }
            else
            {
                // A miss still plays the hit sound.
                PlayHitSound(MaterialType.None);
            }
        }

        private void PlayHitSound(MaterialType matType)
        {
            GameManager.SoundManager.PlayGameFx("wood_hit_1");
        }
    }
}
