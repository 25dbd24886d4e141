/*
 * Throws and retracts a grappling hook from the raft as a four-state cycle: InHand, FlyForward,
 * EndPoint, GoBackward, and back to InHand. A click from InHand detaches the hook and launches it
 * along the camera's aim in a simple arc. A click at EndPoint starts the pull back. ManualUpdate
 * moves the hook and redraws its rope each tick. The HookFlightController on the hook reports when
 * flight has ended and collects hooked items, which are picked up once the hook is home.
 */
using Controllers;
using Controllers.CraftResources;
using UI.HUD;
using UnityEngine;

namespace Models.PlayerItems.ItemControllers
{
    public class RaftHookController : BaseItemController
    {
        private HandsControllers.RaftNoHands _raftHands;
        /// <summary>
        /// Forward flight speed in units per second. The return uses 60 percent of it, which is 12
        /// units per second.
        /// </summary>
        private float _speed = 20;
        private Vector3 _currentHookPos;
        private Vector3 _currentHookDirection;
        public HookState HookState;
        private HookFlightController _hookFlightController;

        private LineRenderer _rope;
        /// <summary>
        /// Height of the hook during flight, integrated separately from the horizontal motion.
        /// </summary>
        private float _vertPos;
        private float _vertSpeed;

        private GameObject _cachedHookHead;

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            Player.Interface.MainHud.SwitchHudMode(MainHudMode.Simple);
            _raftHands = HandsController as HandsControllers.RaftNoHands;
            // Every enable starts in hand, whatever state the hook was in when it was disabled.
            HookState = HookState.InHand;
            _hookFlightController = _raftHands.Weapon.GetComponentInChildren<HookFlightController>();
            if (_rope == null)
            {
                PrepareLine();
            }
            _rope.enabled = true;
        }

        protected override void OnItemWasSelected(Controllers.World.Base.ItemHolder itemHolder)
        {
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            // The two checks are separate ifs, but InHand moves to FlyForward, which the second
            // check does not match, so one click makes one transition.
            if (HookState == HookState.InHand)
            {
                // Quick slot switching stays locked until the hook is back in hand.
                Player.Interface.QuickslotsPanel.SetLockSelection(true);
                Ray ray = Player.PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                _currentHookDirection = ray.direction;
                // Example: aiming with a normalized y of 0.5 gives an upward speed of 5. The
                // reduced gravity of 2.94 units per second squared brings that to zero after about
                // 1.7 seconds.
                _vertSpeed = _currentHookDirection.normalized.y * 10;
                HookState = HookState.FlyForward;
                _hookFlightController.SetHookState(HookState.FlyForward);
                // Unparenting lets the hook move in world space, away from the hands.
                _raftHands.Weapon.transform.parent = null;
                _vertPos = _raftHands.Weapon.transform.position.y;
                var rotationEulers = _raftHands.Weapon.transform.localRotation.eulerAngles;
                _raftHands.Weapon.transform.localRotation = Quaternion.Euler(rotationEulers);
                if (_cachedHookHead == null)
                {
                    _cachedHookHead = _raftHands.WeaponEndPoint.transform.parent.gameObject.GetComponentInChildren<MeshRenderer>()
                    .gameObject;
                }
                // The head is on layer 0 while it is out and gets layer 11 back when it returns
                // home.
                _cachedHookHead.layer = 0;
            }
            if(HookState == HookState.EndPoint)
            {
                HookState = HookState.GoBackward;
                _hookFlightController.SetHookState(HookState.GoBackward);
                _cachedHookHead.layer = 0;
            }
        }

        public override void ManualUpdate(float deltaTime)
        {
            base.ManualUpdate(deltaTime);

            if (HookState == HookState.InHand) // hidden and idle
            {
                if (_rope.enabled)
                {
                    _rope.enabled = false;
                }
                return;
            }
            if (HookState == HookState.FlyForward)
            {
                if (!_rope.enabled)
                {
                    _rope.enabled = true;
                }

                _vertSpeed -= deltaTime * 9.8f * 0.3f;
                _vertPos += (_vertSpeed) * deltaTime;
                // Only the horizontal part of the aim direction counts here, because the y
                // component is overwritten by the arc height.
                _currentHookPos = _raftHands.Weapon.transform.position;
                _currentHookPos += _currentHookDirection * _speed * deltaTime;
                _currentHookPos.y = _vertPos;
                _raftHands.Weapon.transform.position = _currentHookPos;

                Vector3 startPos = _raftHands.WeaponStartPoint.transform.position;

                float dist = (_currentHookPos - startPos).magnitude;
                _rope.SetPosition(0, startPos);
                _rope.SetPosition(1, _raftHands.WeaponEndPoint.transform.position);
                // The texture repeats twice per unit of rope distance, for example 20 times for a
                // 10-unit throw.
                _rope.material.SetTextureScale("_MainTex", new Vector2(dist * 2, 1));

                // Flight ends only when the flight controller reports EndPoint; this class never
                // decides it.
                if (_hookFlightController.HookState == HookState.EndPoint)
                {
                    HookState = HookState.EndPoint;
                }
                // The reel turns 30 degrees per tick, not scaled by time.
                _raftHands.RopeReel.transform.Rotate(Vector3.left, 30);
            }
            if(HookState == HookState.EndPoint)
            {
                if (!_rope.enabled)
                {
                    _rope.enabled = true;
                }
                _rope.SetPosition(0, _raftHands.WeaponStartPoint.transform.position);
                _rope.SetPosition(1, _raftHands.WeaponEndPoint.transform.position);
            }
            if (HookState == HookState.GoBackward)
            {
                if (!_rope.enabled)
                {
                    _rope.enabled = true;
                }

                _currentHookPos = _raftHands.Weapon.transform.position;
                Vector3 placerPos = _raftHands.WeaponPlacer.transform.position;
                Vector3 newPos = placerPos - _currentHookPos;
                // Height is dropped so the hook returns horizontally and keeps whatever height it
                // ended at.
                newPos.y = 0;
                _currentHookPos += newPos.normalized * _speed * 0.6f * deltaTime;
                _raftHands.Weapon.transform.position = _currentHookPos;

                _rope.SetPosition(0, _raftHands.WeaponStartPoint.transform.position);
                _rope.SetPosition(1, _raftHands.WeaponEndPoint.transform.position);

                _raftHands.RopeReel.transform.Rotate(Vector3.right, 30);

                // Arrival sums the x and z distances, so the hook counts as home once that sum is
                // under 3 units from the placer.
                if (Mathf.Abs(placerPos.x - _currentHookPos.x) + Mathf.Abs(placerPos.z - _currentHookPos.z) < 3f)
                {
                    HookState = HookState.InHand;
                    _hookFlightController.SetHookState(HookState.InHand);
                    _cachedHookHead.layer = 11;
                    // Hooked items are picked up before the list is cleared.
                    foreach (var item in _hookFlightController.HookedItems)
                    {
                        Player.TouchItemPicker.PickItem(item);
                    }
                    _hookFlightController.HookedItems.Clear();
                    Player.Interface.QuickslotsPanel.SetLockSelection(false);

                    // Reparenting and zeroing the local pose snaps the hook back into the hands.
                    _raftHands.Weapon.transform.parent = _raftHands.WeaponPlacer.transform;
                    _raftHands.Weapon.transform.localPosition = Vector3.zero;
                    _raftHands.Weapon.transform.localRotation = Quaternion.identity;
                }

            }
        }

        protected override void OnControllerDisable()
        {
            base.OnControllerDisable();
            _rope.enabled = false;
        }

        private void OnDestroy()
        {
            if (_rope != null)
            {
                // The rope material was created with new Material, so it is destroyed along with
                // the rope object.
                Destroy(_rope.material);
                Destroy(_rope.gameObject);
            }
        }

        private void PrepareLine()
        {
            var obj = new GameObject();
            obj.transform.position = Vector3.zero;
            obj.AddComponent<LineRenderer>();
            _rope = obj.GetComponent<LineRenderer>();
            _rope.material = new Material(_raftHands.CustomMaterial);
            _rope.SetWidth(0.05f, 0.05f);
        }
    }
}
