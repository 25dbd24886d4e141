/*
 * Drives a fishing rod. While the rod is enabled, a line on its own object hangs from the rod tip
 * to a point up to 3 units below. That point snaps to the water surface when a downward raycast
 * hits a water volume, and a HUD fishing widget is shown only while over water. The widget also
 * tracks the nearest fish's distance from the rod. Clicking attack catches that fish when its
 * squared distance is under 2; the fish is held at the line end for one second, then one raw fish
 * is added to the inventory.
 */
using UnityEngine;
using UI.HUD;
using System.Collections;
using Controllers.World.Underwater;

namespace Models.PlayerItems.ItemControllers
{
    public class RodItemController : BaseItemController
    {
        private HandsControllers.RaftNoHands _raftHands;
        private Transform _fishingRodEnd;
        private LineRenderer _rope;
        /// <summary>
        /// Seconds before the next downward raycast. It is set to 2 after a miss, so checks and
        /// widget changes pause.
        /// </summary>
        private float _refreshTimer;

        /// <summary>
        /// End of the line and hold point of a caught fish. Vector3.zero means it has not been set
        /// yet.
        /// </summary>
        public Vector3 PrevInWaterPos { get; set; }

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            _raftHands = HandsController as HandsControllers.RaftNoHands;
            GameManager.LevelManager.Player.Interface.MainHud.SwitchHudMode(MainHudMode.Simple);
            // The line and the rod tip are set up only on the first enable.
            if (_rope == null)
            {
                _fishingRodEnd = _raftHands.WeaponEndPoint.transform;
                PrevInWaterPos = Vector3.zero;
                PrepareLine();
            }
            _rope.enabled = true;
        }

        protected override void OnItemWasSelected(Controllers.World.Base.ItemHolder itemHolder)
        {
            HandsController.SetAnimation(HandsAnimationType.Idle);
        }

        public override void AttackClicked()
        {
            base.AttackClicked();
            HandsController.SetAnimation(HandsAnimationType.Attack);
            var fishSpawnController = GameManager.LevelManager.FishSpawnController;
            if (fishSpawnController.NearFish != null
                && fishSpawnController.NearFish.SqrDistToFishingRod < 2f)
            {
                // StartCoroutine runs ReleaseFish up to its first yield at once, so it reads
                // NearFish before the following lines clear it.
                StartCoroutine(ReleaseFish(fishSpawnController.NearFish));
                fishSpawnController.NearFish.IsDead = true;
                fishSpawnController.NearFish = null;
            }
        }

        private IEnumerator ReleaseFish(FishController fish)
        {
            var fishSpawnController = GameManager.LevelManager.FishSpawnController;
            var fishTrans = fishSpawnController.NearFish.transform;
            fishTrans.parent = _fishingRodEnd;
            fishTrans.localEulerAngles = new Vector3(-90f, 0f, 0);
            float timer = 1;
            while (timer > 0)
            {
                fishTrans.position = PrevInWaterPos;
                timer -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            fish.IsDead = true;
            fish.NeedToBeFree = true;
            // After that the fish is released, flagged free and moved to the origin with its
            // rotation reset.
            fishTrans.parent = null;
            fishTrans.position = Vector3.zero;
            fishTrans.localEulerAngles = new Vector3(0, 0, 0);

            GameManager.LevelManager.Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("raw_fish", 1));
        }

        #region Ineractions with fish


        private void PrepareLine()
        {
            // The line lives on its own root object, so OnDestroy has to remove it separately.
            var obj = new GameObject();
            obj.transform.position = Vector3.zero;
            obj.AddComponent<LineRenderer>();
            _rope = obj.GetComponent<LineRenderer>();
            _rope.material = new Material(Shader.Find("Particles/Additive"));
            var _color = new Color(0.3f, 0.3f, 0.3f, 0.5f);
            _rope.SetColors(_color, _color);
            _rope.SetWidth(0.025f, 0.025f);
        }

        #endregion

        private void UpdateNearFish()
        {

            var widget = Player.Interface.MainHud.FishingWidget;
            var fishSpawnController = GameManager.LevelManager.FishSpawnController;
            if (fishSpawnController != null 
                && fishSpawnController.NearFish != null)
            {
                // The widget position is the squared distance divided by 9, so 4.5 gives 0.5. When
                // there is no fish, -1 is passed.
                widget.SetSpritePos(fishSpawnController.NearFish.SqrDistToFishingRod / 9f);
            }
            else
            {
                widget.SetSpritePos(-1);
            }
        }

        private void LateUpdate()
        {
            if (_rope != null
                && _rope.enabled)
            {
                // The line is drawn to last frame's end point. The end is then reset to 3 units
                // below the tip and moved to the water hit only on frames whose raycast finds
                // water.
                if (PrevInWaterPos == Vector3.zero)
                {
                   PrevInWaterPos = _fishingRodEnd.position + Vector3.down * 3;
                }
                _rope.SetPosition(0, _fishingRodEnd.position);
                _rope.SetPosition(1, PrevInWaterPos);

                PrevInWaterPos = _fishingRodEnd.position + Vector3.down * 3;
                // The fish marker updates every frame, even while raycasts are paused.
                UpdateNearFish();
                if (_refreshTimer <= 0)
                {
                    var widget = Player.Interface.MainHud.FishingWidget;
                    Ray ray = new Ray(_fishingRodEnd.position, Vector3.down);
                    RaycastHit hit;

                    // The 3-unit ray matches the default line length, so water further down is not
                    // found.
                    if (Physics.Raycast(ray, out hit, 3f))
                    {
                        if (hit.collider.GetComponent<Controllers.World.WaterVolumeController>() != null
                            && !Player.IsUnderWater)
                        {
                            widget.Enable();
                            PrevInWaterPos = hit.point;
                        }
                        else
                        {
                             widget.Disable();
                            _refreshTimer = 2;
                        }
                    }
                    else
                    {

                        widget.Disable();
                        _refreshTimer = 2;
                    }
                }
                else
                {
                    _refreshTimer -= Time.deltaTime;
                }
            }
        }

        protected override void OnControllerDisable()
        {
            base.OnControllerDisable();
           // Hides the line but keeps it for the next enable.
           _rope.enabled = false;
       }

        private void OnDestroy()
        {
            if (_rope != null)
            {
                // The line sits on its own root object, so it must be removed here.
                Destroy(_rope.gameObject);
            }
        }

    }
}
