/*
 * Resolves named prefabs, materials and sounds to Resources paths, then loads or instantiates
 * them. Init stores the GameManager and fills three static name-to-path dictionaries from the
 * "Paths" reference JSON, so it must run before any static helper is called; until then name
 * lookups fail. The instantiate helpers share one flow: they check the name in Paths, load the
 * asset with Resources.Load, log and return null if it is absent, clone it, then parent and place
 * the clone in a way specific to each helper. InitializeOutlineMaterial builds a per-object
 * outline material on top of the "OutlineMaterial" entry.
 */
namespace Controllers
{
    using System.Collections.Generic;

    using ThirdParty.JSON;


    using UnityEngine;

    using WorkWithFiles;
    using NGUI.Scripts.Internal;

    public class GameResourcesManager : MonoBehaviour
    {
        /// <summary>
        /// Static, so every instance and static helper shares one map; entries are overwritten by
        /// key and never removed.
        /// </summary>
        public static Dictionary<string, string> Paths = new Dictionary<string, string>();

        public static Dictionary<string, string> Materials = new Dictionary<string, string>();

        public static Dictionary<string, string> Sounds = new Dictionary<string, string>();

        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            InitializePaths();
        }

        public void InitializePaths()
        {
            // Expects the reference text to be a JSON object with "prefabs", "materials" and
            // "sounds" objects, each mapping a name to a path string.
            var referencePaths = _gameManager.ReferencesManager.References["Paths"];
            var refPathsJSONObject = new JSONObject(referencePaths);

            var convertedDict = MyJsonHelper.ConvertToDictStringObject(refPathsJSONObject);

            var prefabsDict = MyJsonHelper.ConvertToDictStringObject(convertedDict["prefabs"]);

            foreach (var pair in prefabsDict)
            {
                // .str takes the JSON value's string text; repeated keys replace earlier ones, so
                // calling this again refreshes names but does not drop old ones.
                Paths[pair.Key] = pair.Value.str;
            }

            var materialsDict = MyJsonHelper.ConvertToDictStringObject(convertedDict["materials"]);

            foreach (var pair in materialsDict)
            {
                Materials[pair.Key] = pair.Value.str;
            }

            var soundsDict = MyJsonHelper.ConvertToDictStringObject(convertedDict["sounds"]);

            foreach (var pair in soundsDict)
            {
                Sounds[pair.Key] = pair.Value.str;
            }
        }

        public static GameObject AddChildFromReference(GameObject parent, string prefabName)
        {
            // Unlike the Instantiate helpers, this one logs a missing name; placement is left to
            // NGUITools.AddChild.
            if (Paths.ContainsKey(prefabName))
            {
                GameObject child = AddChild(parent, Paths[prefabName]);
                return child;
            }
            Debug.LogError(prefabName + " not exist in path");
            return null;
        }

        public static GameObject InstantiateFromReferenceLocal(
            string prefabName,
            GameObject parent,
            Vector3 localPosition,
            Vector3 localScale,
            Quaternion localRotation)
        {
            if (Paths.ContainsKey(prefabName))
            {
                var prefab = Resources.Load<GameObject>(Paths[prefabName]);

                if (prefab == null)
                {
                    Debug.LogError(prefabName + " not exist");
                    return null;
                }

                var instGo = Instantiate(prefab);

                var instTrans = instGo.transform;

                if (parent != null)
                {
                    // Assigning transform.parent keeps the world pose, so the local values are set
                    // afterwards to make them relative to the parent.
                    instTrans.parent = parent.transform;
                }

                instTrans.localPosition = localPosition;
                instTrans.localScale = localScale;
                instTrans.localRotation = localRotation;
                
                return instGo;
            }

            // Unknown names return null without a log entry.
            return null;
        }

        public static GameObject InstantiateFromReferenceGlobal(
            string prefabName,
            GameObject parent,
            Vector3 globalPosition,
            Vector3 localScale,
            Quaternion localRotation)
        {
            if (Paths.ContainsKey(prefabName))
            {
                var prefab = Resources.Load<GameObject>(Paths[prefabName]);

                if (prefab == null)
                {
                    Debug.LogError(prefabName + " not exist");
                    return null;
                }

                var instGo = Instantiate(prefab);

                var instTrans = instGo.transform;

                if (parent != null)
                {
                    instTrans.parent = parent.transform;
                }

                // Position is in world space, while scale and rotation are still local to the
                // parent.
                instTrans.position = globalPosition;
                instTrans.localScale = localScale;
                instTrans.localRotation = localRotation;

                return instGo;
            }

            return null;
        }

        public static GameObject InstantiateFromReference(string prefabName, GameObject parent = null, bool resetTransformData = false)
        {
            if (Paths.ContainsKey(prefabName))
            {
                var prefab = Resources.Load<GameObject>(Paths[prefabName]);

                if (prefab == null)
                {
                    Debug.LogError(prefabName + " not exist");
                    return null;
                }

                var instGo = Instantiate(prefab);

                // Without a parent, or with resetTransformData false, the clone keeps the prefab's
                // pose as world values; a reset puts it at the parent's origin with unit scale and
                // no rotation.
                if (parent != null) 
                {
                    var instTrans = instGo.transform;
                    instTrans.parent = parent.transform;

                    if (resetTransformData)
                    {
                        instTrans.localScale = Vector3.one;
                        instTrans.localPosition = Vector3.zero;
                        instTrans.localRotation = Quaternion.identity;
                    }
                }

                return instGo;
            }

            return null;
        }

        public static GameObject InstantiateFromReferenceScaleSaving(string prefabName, GameObject parent)
        {
            if (Paths.ContainsKey(prefabName))
            {
                var prefab = Resources.Load<GameObject>(Paths[prefabName]);

                if (prefab == null)
                {
                    Debug.LogError(prefabName + " not exist");
                    return null;
                }

                var instGo = Instantiate(prefab);

                if (parent != null) 
                {
                    var instTrans = instGo.transform;

                    // Read before parenting, while the local scale still equals the prefab's own
                    // scale; reparenting rescales the clone to keep its world size, and restoring
                    // this value gives the child the prefab's scale relative to the parent.
                    var beforeScale = instTrans.localScale;

                    instTrans.parent = parent.transform;
                    instTrans.localPosition = Vector3.zero;
                    instTrans.localRotation = Quaternion.identity;

                    instTrans.localScale = beforeScale;
                }

                return instGo;
            }

            return null;
        }

        public static GameObject LoadPrefabFromReference(string prefabName)
        {
            // Indexes Paths directly, so a name absent from the map throws KeyNotFoundException
            // instead of returning null.
            var prefab = Resources.Load<GameObject>(Paths[prefabName]);

            if (prefab == null)
            {
                Debug.LogError(prefabName + " not exist");
                return null;
            }

            return prefab;
        }

        public static Material LoadMaterialFromReference(string materialName)
        {
            // Same rule as LoadPrefabFromReference: an unknown name throws rather than returning
            // null.
            var material = Resources.Load<Material>(Materials[materialName]);

            if (material == null)
            {
                Debug.LogError(materialName + " not exist");
                return null;
            }

            return material;
        }

        private static GameObject AddChild(GameObject parent, string pathToPrefab)
        {
            var prefab = Resources.Load<GameObject>(pathToPrefab);

            if (prefab == null)
            {
                Debug.LogError(pathToPrefab + " not exist");
                return null;
            }

            var instGo = NGUITools.AddChild(parent, prefab);
            return instGo;
        }
        
        public static Material InitializeOutlineMaterial(Material sourceMaterial, MeshFilter meshFilter)
        {
            // sharedMesh is read so the mesh asset is not duplicated; the center of its bounds, in
            // the mesh's local space, is passed to the shader.
            var mesh = meshFilter.sharedMesh;
            var sourceTexture = sourceMaterial.GetTexture("_MainTex");

            Color outlineColor;
            ColorUtility.TryParseHtmlString("#00CE73E5", out outlineColor);
            // The loaded material is cloned so the texture, width and colour set below apply only
            // to the returned copy, not to the shared asset.
            var mat = Instantiate(LoadMaterialFromReference("OutlineMaterial"));
            mat.SetTexture("_MainTex", sourceTexture);
            mat.SetFloat("_FirstOutlineWidth", 0.06f);
            mat.SetVector("_CenterPosition", mesh.bounds.center);
            mat.SetColor("_FirstOutlineColor", outlineColor);

            return mat;
        }
    }
}
