/*
 * Hands out arrow controllers for fired arrows. It reuses any pooled arrow whose IsFree is true,
 * and otherwise instantiates the item's prefab under a shared ArrowsRoot object. The pool only
 * grows, because each new arrow is added to the list and kept for later reuse. Initialize must run
 * first, since new arrows are parented to the root it creates.
 */
using System.Collections.Generic;
using Controllers;
using Models.Items.SpecialItems;
using UnityEngine;

namespace Controllers.WeaponControllers
{
    public class ArrowPoolController : MonoBehaviour 
    {
        private GameManager _gameManager;

        private GameObject _arrowsRoot;

        private List<ArrowController> _arrowList = new List<ArrowController>(); 

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            _arrowsRoot = new GameObject("ArrowsRoot");
            _arrowsRoot.transform.position = Vector3.zero;
            _arrowsRoot.transform.rotation = Quaternion.identity;
        }

        public ArrowController CreateArrow(ItemArrow itemArrow)
        {
            ArrowController arrow = GetFreeArrowFromPool();
            if (arrow != null)
            {
                arrow.BaseArrowItem = itemArrow;
                return arrow;
            }

            var arrowObj = GameResourcesManager.InstantiateFromReference(itemArrow.Prefab);
            var arrowController = arrowObj.GetComponent<ArrowController>();
            arrowController.BaseArrowItem = itemArrow;
            arrowController.SetRoot(_arrowsRoot.transform);
            _arrowList.Add(arrowController);

            return arrowController;
        }

        /// <summary>
        /// Linear scan that returns the first free arrow, or null when all are in use, which makes
        /// CreateArrow build a new one.
        /// </summary>
        private ArrowController GetFreeArrowFromPool()
        {
            foreach (ArrowController arrowContrller in _arrowList)
            {
                if (arrowContrller.IsFree)
                {
                    return arrowContrller;
                }
            }

            return null;
        }
    }
}
