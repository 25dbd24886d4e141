/*
 * At Start, bakes a navigation mesh over a box of Size centred on this object's position. It bakes
 * again each time an EnvironmentChanged message arrives on the event bus, and unsubscribes when
 * destroyed.
 */
using System;
using Controllers.EventBusSystem;
using ThirdParty.NavMeshComponents;
using UnityEngine;

namespace Controllers.World
{
    [RequireComponent(typeof(BoxNavMeshBaker))]
    public class OceanNavigationController : MonoBehaviour, ISubscriber
    {
        public Vector3 Size = new Vector3(150, 150, 150);
        [HideInInspector] public Bounds CurrentBounds = new Bounds();
        public Transform CachedTransform { get; private set; }
        private BoxNavMeshBaker _boxNavMeshBaker;

        private void Start()
        {
            CachedTransform = transform;
            // The bounds are fixed at Start, so moving the object later does not move the baked
            // area.
            CurrentBounds.size = Size;
            CurrentBounds.center = CachedTransform.position;
            _boxNavMeshBaker = GetComponent<BoxNavMeshBaker>();
            _boxNavMeshBaker.Initialize();
            RebakeNavMesh();
            EventBus.Instance.Subscribe(Topic.EnvironmentChanged, this);
        }

        private void OnDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.EnvironmentChanged, this);
        }

        private void RebakeNavMesh()
        {
            _boxNavMeshBaker.Bake(CurrentBounds, 0);
        }

        #region Events

        /// <summary>
        /// Any message on the subscribed topic triggers a full rebake; its content is ignored.
        /// </summary>
        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            RebakeNavMesh();
        }

        #endregion
    }
}
