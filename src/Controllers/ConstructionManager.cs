/*
 * Keeps the registry of placed construction objects, with a list for iteration and a dictionary
 * keyed by common id for lookup, and creates the ConstructionsRoot parent object in Init. It
 * serializes every object into save models and rebuilds the map from such models in two passes.
 * The first pass instantiates, initializes and registers each object. The second restores parent
 * links and custom objects, since a saved parent may come later in the list than its child. After
 * a rebuild, construction mode is switched off for all objects.
 */
using Models;
using Models.Items;
using Models.MapConstructions;
using System.Collections.Generic;
using UnityEngine;

namespace Controllers
{
    public class ConstructionManager : MonoBehaviour
    {
        public GameManager GameManager;
        private GameObject _constructionsRoot;

        /// <summary>
        /// PlaceObject and EraseObject update both collections together; a second object with the
        /// same id replaces the dictionary entry but is still added to the list.
        /// </summary>
        private List<ConstructionObject> _constructions = new List<ConstructionObject>();
        private Dictionary<string, ConstructionObject> _constructionsIds = new Dictionary<string, ConstructionObject>();

        public void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            CreateConstructionsRoot();
        }

        public GameObject GetConstructionsRoot()
        {
            return _constructionsRoot;
        }

        private void CreateConstructionsRoot()
        {
            _constructionsRoot = new GameObject("ConstructionsRoot");
            var trans = _constructionsRoot.transform;
            trans.position = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
        }

        public void PlaceObject(ConstructionObject constructionObject)
        {
            _constructions.Add(constructionObject);
            _constructionsIds[constructionObject.GetCommonId()] = constructionObject;
        }

        public void EraseObject(ConstructionObject constructionObject)
        {
            _constructions.Remove(constructionObject);
            _constructionsIds.Remove(constructionObject.GetCommonId());
        }

        public void SetConstructionMode(bool enable)
        {
            foreach (var construction in _constructions)
            {
                construction.EnableConstructionMode(enable);
            }
        }

        public List<ConstructionObjectSaveModel> GetSerializedConstructionObjects()
        {
            var result = new List<ConstructionObjectSaveModel>();

            foreach (var constructionObject in _constructions)
            {
                result.Add(constructionObject.GetSerializedObject());
            }

            return result;
        }

        public void RebuildMapConstructions(List<ConstructionObjectSaveModel> constructionObjects)
        {
            foreach (var saveModel in constructionObjects)
            {
                var item = FactoryManager.ItemBasePool.GetItem(saveModel.BaseItemName) as ItemConstruction;
                // Position and rotation are stored as three-float arrays; rotation holds Euler
                // angles in degrees, as passed to Quaternion.Euler.
                var position = new Vector3(saveModel.Position[0], saveModel.Position[1], saveModel.Position[2]);
                var rotation = new Vector3(saveModel.Rotation[0], saveModel.Rotation[1], saveModel.Rotation[2]);

                var newConstructionObject = GameResourcesManager.InstantiateFromReferenceGlobal(item.Prefab, _constructionsRoot, position, Vector3.one, Quaternion.Euler(rotation));
                var newConstructionControler = newConstructionObject.GetComponent<ConstructionObject>();

                newConstructionControler.Init(this, item, saveModel.Id);
                newConstructionControler.SetHp(saveModel.Hp);

                PlaceObject(newConstructionControler);
            }

            //execute after rebuild all constructions
            foreach (var saveModel in constructionObjects)
            {
                if (!string.IsNullOrEmpty(saveModel.ParentId))
                {
                    // Lookups use the saved ids, so an id absent from the registry throws
                    // KeyNotFoundException.
                    var thisControler = _constructionsIds[saveModel.Id];
                    _constructionsIds[saveModel.ParentId].Place(thisControler, saveModel.ParentPlacerId);
                }

                if (saveModel.CustomObjects.Count > 0)
                {
                    var thisControler = _constructionsIds[saveModel.Id];
                    thisControler.PlaceCustomObjects(saveModel.CustomObjects);
                }
            }

            // Rebuilt objects end in normal mode whatever state they were saved in.
            SetConstructionMode(false);
        }
    }
}
