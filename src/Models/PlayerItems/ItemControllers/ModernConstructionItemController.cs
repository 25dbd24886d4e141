/*
 * Construction controller that keeps all of ConstructionItemController's placement behaviour and
 * only maps each piece type to the modern item ids.
 */
using Controllers;
using Controllers.CraftResources;
using Controllers.EventBusSystem;
using Controllers.PlayerActions;
using Controllers.World.Base;
using Models.Items;
using Models.MapConstructions;
using Models.PlayerItems.HandsControllers;
using Models.PlayerItems.ItemControllers;
using UI.HUD;
using UnityEngine;
using NGUI.Scripts.Internal;

namespace Models.PlayerItems.ItemControllers
{
    public class ModernConstructionItemController : ConstructionItemController
    {
        /// <summary>
        /// Uses the same branches as the base with modern ids. Repair clears the item, a type not
        /// listed keeps the previous item, and InstantiateTemplate then rebuilds the hand template.
        /// The base OnItemWasSelected calls this virtual method, so a modern controller also starts
        /// in Repair.
        /// </summary>
        public override void SetCurrentConstructionType(CurrentConstructionType constructionType)
        {
            _constructionType = constructionType;

            if (_constructionType == CurrentConstructionType.Repair)
            {
                _currentConstructionItem = null;
            }
            else if (_constructionType == CurrentConstructionType.ItemCatcher)
            {
                _currentConstructionItem = FactoryManager.ItemBasePool.GetItem("catcher_modern");
            }
            else if (_constructionType == CurrentConstructionType.Foundation)
            {
                _currentConstructionItem = FactoryManager.ItemBasePool.GetItem("foundation_modern");
            }
            else if (_constructionType == CurrentConstructionType.Floor)
            {
                _currentConstructionItem = FactoryManager.ItemBasePool.GetItem("ceiling_modern");
            }
            else if (_constructionType == CurrentConstructionType.Wall)
            {
                _currentConstructionItem = FactoryManager.ItemBasePool.GetItem("wall_modern");
            }
            else if (_constructionType == CurrentConstructionType.WallWindow)
            {
                _currentConstructionItem = FactoryManager.ItemBasePool.GetItem("wall_window_modern");
            }
            else if (_constructionType == CurrentConstructionType.Stairs)
            {
                _currentConstructionItem = FactoryManager.ItemBasePool.GetItem("stairs_modern");
            }
            else if (_constructionType == CurrentConstructionType.Pillar)
            {
                _currentConstructionItem = FactoryManager.ItemBasePool.GetItem("pillar_modern");
            }

            InstantiateTemplate();
        }
    }
}
