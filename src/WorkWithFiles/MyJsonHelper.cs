/*
 * Reads typed values, lists and string-keyed dictionaries out of JSONObject fields, and writes
 * dictionaries, lists and vectors back into a JSONObject as named fields. The scalar readers
 * return the given default when the field is absent. The list and dictionary readers also treat a
 * JSON null as absent, and in either case they return a new empty collection rather than null. The
 * dictionary readers pair keys[i] with list[i], so they rely on an object's keys and list running
 * in parallel. AddVector3 and GetVector3Field are a matching pair, storing a vector as a
 * three-number array and reading it back.
 */
using System.Collections.Generic;
using Models.Base;
using ThirdParty.JSON;
using UnityEngine;

namespace WorkWithFiles {
    public class MyJsonHelper {
        /// <summary>
        /// Only the field's presence is checked, not IsNull. The cast truncates toward zero, so 2.9
        /// gives 2 and -2.9 gives -2.
        /// </summary>
        public static int GetIntField(JSONObject jsonObj, string field, int defaultValue = 0) {
            if (jsonObj.HasField(field)) {
                return (int) jsonObj[field].n;
            }

            return defaultValue;
        }

        /// <summary>
        /// Returns n unchanged, so fractions survive: 2.9 stays 2.9.
        /// </summary>
        public static float GetFloatField(JSONObject jsonObj, string field, float defaultValue = 0) {
            if (jsonObj.HasField(field)) {
                return jsonObj[field].n;
            }

            return defaultValue;
        }

        public static bool GetBoolField(JSONObject jsonObj, string field, bool defaultValue = false) {
            if (jsonObj.HasField(field)) {
                return jsonObj[field].b;
            }

            return defaultValue;
        }

        public static string GetStringField(JSONObject jsonObj, string field, string defaultValue = "") {
            if (jsonObj.HasField(field)) {
                return jsonObj[field].str;
            }

            return defaultValue;
        }

        /// <summary>
        /// Each element is read through n whatever its JSON type. Repeated calls return separate
        /// lists, so a caller may modify one freely.
        /// </summary>
        public static List<float> GetListFloatField(JSONObject jsonObj, string field) {
            var lst = new List<float>();

            if (jsonObj.HasField(field) && !jsonObj[field].IsNull) {
                foreach (var objFloat in jsonObj[field].list) {
                    lst.Add(objFloat.n);
                }

                return lst;
            }

            return lst;
        }

        /// <summary>
        /// The field must hold at least three numbers, and any after the third are ignored. If the
        /// field is missing or null, the list is empty and coordinates[0] throws
        /// ArgumentOutOfRangeException. For example, [1, 2.5, -3] gives (1, 2.5, -3).
        /// </summary>
        public static Vector3 GetVector3Field(JSONObject jsonObj, string field) {
            var coordinates = GetListFloatField(jsonObj, field);

            return new Vector3(coordinates[0], coordinates[1], coordinates[2]);
        }

        /// <summary>
        /// Each element is truncated by the cast, so [1.7, 3, -0.5] gives [1, 3, 0].
        /// </summary>
        public static List<int> GetListIntField(JSONObject jsonObj, string field) {
            var lst = new List<int>();

            if (jsonObj.HasField(field) && !jsonObj[field].IsNull) {
                foreach (var objInt in jsonObj[field].list) {
                    lst.Add((int) objInt.n);
                }

                return lst;
            }

            return lst;
        }

        public static List<bool> GetListBoolField(JSONObject jsonObj, string field) {
            var lst = new List<bool>();

            if (jsonObj.HasField(field) && !jsonObj[field].IsNull) {
                foreach (var objBool in jsonObj[field].list) {
                    lst.Add(objBool.b);
                }

                return lst;
            }

            return lst;
        }

        public static List<string> GetListStringField(JSONObject jsonObj, string field) {
            var lst = new List<string>();

            if (jsonObj.HasField(field) && !jsonObj[field].IsNull) {
                foreach (var objString in jsonObj[field].list) {
                    lst.Add(objString.str);
                }

                return lst;
            }

            return lst;
        }

        /// <summary>
        /// Values are read through f, unlike the int reader, which uses n. Assigning through the
        /// indexer means a repeated key keeps its last value rather than throwing. For example,
        /// {"a":1.5,"b":2} gives a=1.5 and b=2.
        /// </summary>
        public static Dictionary<string, float> GetDictStringFloat(JSONObject jsonObj, string field) {
            var dict = new Dictionary<string, float>();

            if (jsonObj.HasField(field) && !jsonObj[field].IsNull) {
                var jsonObjF = jsonObj[field];

                for (var i = 0; i < jsonObjF.list.Count; i++) {
                    dict[jsonObjF.keys[i]] = jsonObjF.list[i].f;
                }

                return dict;
            }

            return dict;
        }

        /// <summary>
        /// Each value is truncated, so {"x":4.8} gives x=4.
        /// </summary>
        public static Dictionary<string, int> GetDictStringInt(JSONObject jsonObj, string field) {
            var dict = new Dictionary<string, int>();

            if (jsonObj.HasField(field) && !jsonObj[field].IsNull) {
                var jsonObjI = jsonObj[field];

                for (var i = 0; i < jsonObjI.list.Count; i++) {
                    dict[jsonObjI.keys[i]] = (int) jsonObjI.list[i].n;
                }

                return dict;
            }

            return dict;
        }

        public static Dictionary<string, bool> GetDictStringBool(JSONObject jsonObj, string field) {
            var dict = new Dictionary<string, bool>();

            if (jsonObj.HasField(field) && !jsonObj[field].IsNull) {
                var jsonObjB = jsonObj[field];

                for (var i = 0; i < jsonObjB.list.Count; i++) {
                    dict[jsonObjB.keys[i]] = jsonObjB.list[i].b;
                }

                return dict;
            }

            return dict;
        }

        /// <summary>
        /// The values are the same JSONObject references held by the source. Editing a returned
        /// value therefore edits jsonObj's tree as well.
        /// </summary>
        public static Dictionary<string, JSONObject> GetDictStringObject(JSONObject jsonObj, string field) {
            var dict = new Dictionary<string, JSONObject>();

            if (jsonObj.HasField(field) && !jsonObj[field].IsNull) {
                var jsonObjO = jsonObj[field];

                for (int i = 0; i < jsonObjO.list.Count; i++) {
                    dict[jsonObjO.keys[i]] = jsonObjO.list[i];
                }

                return dict;
            }

            return dict;
        }

        public static Dictionary<string, string> GetDictStringString(JSONObject jsonObj, string field) {
            var dict = new Dictionary<string, string>();

            if (jsonObj.HasField(field) && !jsonObj[field].IsNull) {
                var jsonObjS = jsonObj[field];

                for (var i = 0; i < jsonObjS.list.Count; i++) {
                    dict[jsonObjS.keys[i]] = jsonObjS.list[i].str;
                }

                return dict;
            }

            return dict;
        }

        /// <summary>
        /// The Convert variants take the dictionary object itself rather than a field name, and
        /// they skip the presence and null checks. The caller must pass a non-null object whose
        /// keys and list line up.
        /// </summary>
        public static Dictionary<string, float> ConvertToDictStringFloat(JSONObject jsonObj) {
            var dict = new Dictionary<string, float>();

            for (int i = 0; i < jsonObj.list.Count; i++) {
                dict[jsonObj.keys[i]] = jsonObj.list[i].f;
            }

            return dict;
        }

        public static Dictionary<string, int> ConvertToDictStringInt(JSONObject jsonObj) {
            var dict = new Dictionary<string, int>();

            for (int i = 0; i < jsonObj.list.Count; i++) {
                dict[jsonObj.keys[i]] = (int) jsonObj.list[i].n;
            }

            return dict;
        }

        public static Dictionary<string, bool> ConvertToDictStringBool(JSONObject jsonObj) {
            var dict = new Dictionary<string, bool>();

            for (int i = 0; i < jsonObj.list.Count; i++) {
                dict[jsonObj.keys[i]] = jsonObj.list[i].b;
            }

            return dict;
        }

        public static Dictionary<string, JSONObject> ConvertToDictStringObject(JSONObject jsonObj) {
            var dict = new Dictionary<string, JSONObject>();

            for (int i = 0; i < jsonObj.list.Count; i++) {
                dict[jsonObj.keys[i]] = jsonObj.list[i];
            }

            return dict;
        }

        public static Dictionary<string, string> ConvertToDictStringString(JSONObject jsonObj) {
            var dict = new Dictionary<string, string>();

            for (int i = 0; i < jsonObj.list.Count; i++) {
                dict[jsonObj.keys[i]] = jsonObj.list[i].str;
            }

            return dict;
        }

        /// <summary>
        /// Each value must itself be an object. GetRange is called without defaults, so a missing
        /// bound falls back to 0 or 1. For example, {"hp":{"min":5}} gives hp with Min 5 and Max 1.
        /// </summary>
        public static Dictionary<string, Range> GetDictStringRange(JSONObject jsonObj) {
            var dict = new Dictionary<string, Range>();

            foreach (var key in jsonObj.keys) {
                var jsonObjValue = jsonObj[key];
                dict[key] = GetRange(jsonObjValue);
            }

            return dict;
        }


        /// <summary>
        /// Each bound is chosen separately: when min or max is present it is truncated, otherwise
        /// the matching default is used. For example, {"min":2.8,"max":7} gives Min 2 and Max 7,
        /// and {} gives minDefault and maxDefault.
        /// </summary>
        public static Range GetRange(JSONObject jsonObj, int minDefault = 0, int maxDefault = 1) {
            var range = new Range();
            range.Min = jsonObj.HasField("min") ? (int) jsonObj["min"].n : minDefault;
            range.Max = jsonObj.HasField("max") ? (int) jsonObj["max"].n : maxDefault;

            return range;
        }

        /// <summary>
        /// Entries become fields of a new child object in the dictionary's enumeration order. The
        /// child is then attached to jsonObj under fieldName.
        /// </summary>
        public static void AddDictionaryStringString(
            JSONObject jsonObj,
            Dictionary<string, string> dict,
            string fieldName
        ) {
            var jsonObjDict = new JSONObject();

            foreach (var keyValuePair in dict) {
                jsonObjDict.AddField(keyValuePair.Key, keyValuePair.Value);
            }

            jsonObj.AddField(fieldName, jsonObjDict);
        }
        
        /// <summary>
        /// This overload adds the built object through Add instead of AddField, so it goes in
        /// without a field name.
        /// </summary>
        public static void AddDictionaryStringString(JSONObject jsonObj, Dictionary<string, string> dict) {
            var jsonObjDict = new JSONObject();

            foreach (var keyValuePair in dict) {
                jsonObjDict.AddField(keyValuePair.Key, keyValuePair.Value);
            }

            jsonObj.Add(jsonObjDict);
        }

        public static void AddDictionaryStringInt(JSONObject jsonObj, Dictionary<string, int> dict, string fieldName) {
            var jsonObjDict = new JSONObject();

            foreach (var keyValuePair in dict) {
                jsonObjDict.AddField(keyValuePair.Key, keyValuePair.Value);
            }

            jsonObj.AddField(fieldName, jsonObjDict);
        }

        public static void AddDictionaryStringFloat(
            JSONObject jsonObj,
            Dictionary<string, float> dict,
            string fieldName
        ) {
            var jsonObjDict = new JSONObject();

            foreach (var keyValuePair in dict) {
                jsonObjDict.AddField(keyValuePair.Key, keyValuePair.Value);
            }

            jsonObj.AddField(fieldName, jsonObjDict);
        }

        public static void AddDictionaryStringBool(
            JSONObject jsonObj,
            Dictionary<string, bool> dict,
            string fieldName
        ) {
            var jsonObjDict = new JSONObject();

            foreach (var keyValuePair in dict) {
                jsonObjDict.AddField(keyValuePair.Key, keyValuePair.Value);
            }

            jsonObj.AddField(fieldName, jsonObjDict);
        }

        /// <summary>
        /// The container is created as an array up front, so an empty inputList still produces an
        /// array field.
        /// </summary>
        public static void AddListFloat(JSONObject jsonObj, List<float> inputList, string fieldName) {
            var jsonObjList = new JSONObject(JSONObject.Type.ARRAY);

            foreach (var floatObj in inputList) {
                jsonObjList.Add(floatObj);
            }

            jsonObj.AddField(fieldName, jsonObjList);
        }

        public static void AddListInt(JSONObject jsonObj, List<int> inputList, string fieldName) {
            var jsonObjList = new JSONObject(JSONObject.Type.ARRAY);

            foreach (var intObj in inputList) {
                jsonObjList.Add(intObj);
            }

            jsonObj.AddField(fieldName, jsonObjList);
        }

        public static void AddListString(JSONObject jsonObj, List<string> inputList, string fieldName) {
            var jsonObjList = new JSONObject(JSONObject.Type.ARRAY);

            foreach (var stringObj in inputList) {
                jsonObjList.Add(stringObj);
            }

            jsonObj.AddField(fieldName, jsonObjList);
        }

        /// <summary>
        /// The order x, y, z matches the indices 0, 1, 2 that GetVector3Field reads. For example,
        /// (1, 2, 3) is written as [1, 2, 3].
        /// </summary>
        public static void AddVector3(JSONObject jsonObj, Vector3 inputVector3, string fieldName) {
            var vector3JsonObj = new JSONObject(JSONObject.Type.ARRAY);

            vector3JsonObj.Add(inputVector3.x);
            vector3JsonObj.Add(inputVector3.y);
            vector3JsonObj.Add(inputVector3.z);

            jsonObj.AddField(fieldName, vector3JsonObj);
        }
    }
}
