/*
 * A pickup lying in the world that holds an ItemHolder and, once every 60 physics steps, measures
 * its squared distance to the player. When that distance is under 20 it reports itself to the
 * player. Init sets the holder directly; otherwise Start builds a one-unit holder from the
 * serialized ItemType string through the item holder factory.
 */
using Models;
using UnityEngine;

namespace Controllers.World.Base
{
    public class WorldItem : BaseWorldObject
    {
        /// <summary>
        /// Squared distance, so no square root is taken; the threshold of 20 below means a real
        /// distance under about 4.47 units.
        /// </summary>
        [HideInInspector] public float SqrDistToPlayer;
        public ItemHolder ItemHolder { get; set; }
        public string ItemType;

        [HideInInspector] public int GlobalId = -1;
        /// <summary>
        /// Counts down fixed steps and starts at 0, so the first FixedUpdate measures at once.
        /// </summary>
        private int _updateTimer = 0;

        private void Start()
        {
            RefreshData();
        }

        public void Init(GameManager gameManager, ItemHolder itemHolder)
        {
            GameManager = gameManager;
            ItemHolder = itemHolder;
            ItemType = itemHolder.Item.Names[0];
        }

        public void RefreshData()
        {
            // A holder is built only when none is set, so one given by an earlier Init call keeps
            // its own item and amount.
            if (!string.IsNullOrEmpty(ItemType) && ItemHolder == null)
            {
                ItemHolder = FactoryManager.ItemHolderFactory.GetItem(ItemType, 1);
            }
        }

        public void DestroyObject()
        {
            Destroy(gameObject);
        }

        private void FixedUpdate()
        {
            if (_updateTimer <= 0)
            {
                if (gameObject.activeInHierarchy)
                {
                    if (GameManager == null) GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
                    SqrDistToPlayer = (GameManager.LevelManager.Player.transform.localPosition - transform.localPosition).sqrMagnitude;
                    if (SqrDistToPlayer < 20f)
                    {
                        GameManager.LevelManager.Player.UpdateNearWorldItem(SqrDistToPlayer, this);
                    }
                }
                // Reset to 60 and then decremented below, so the next measurement comes 60 fixed
                // steps later.
                _updateTimer = 60;
            }
            _updateTimer--;
        }
    }
}
