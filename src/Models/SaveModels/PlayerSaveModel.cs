/*
 * Holds one player's saved state and converts it to and from a JSONObject. That state covers the
 * cycle clock, day counters, scene, position and rotation, stat and skill tables, and the
 * inventory. The JSON constructor reads each key through MyJsonHelper, passing a default for each
 * scalar. GetSerializedJson writes the same key names back.
 */
using System;
using System.Collections.Generic;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Models.SaveModels
{
    public class PlayerSaveModel
    {
        public int SaveVersion;
        public float CurrentCycleTime;
        public int CurrentGameDay;
        public DateTime LogoutTs;
        public int TotalSecondsPlayed;
        public int LastAirDropDay;
        public string CurrentScene;
        public Vector3 Position;
        public Vector3 Rotation;

        public Dictionary<string, float> Stats;
        public Dictionary<string, float> Skills;
        public PlayerInventorySaveModel PlayerInventory;
        
        public PlayerSaveModel(JSONObject jsonObj)
        {
            // Scalar reads pass a fallback as the third argument; for example, a save without
            // CurrentCycleTime gets 450 and one without CurrentGameDay gets 122.
            SaveVersion = MyJsonHelper.GetIntField(jsonObj, "SaveVersion", 1);
            CurrentScene = MyJsonHelper.GetStringField(jsonObj, "CurrentScene", "SmallIsland");
            CurrentCycleTime = MyJsonHelper.GetFloatField(jsonObj, "CurrentCycleTime", 450f);
            CurrentGameDay = MyJsonHelper.GetIntField(jsonObj, "CurrentGameDay", 122); // start day
            TotalSecondsPlayed = MyJsonHelper.GetIntField(jsonObj, "TotalSecondsPlayed", 0);
            LastAirDropDay = MyJsonHelper.GetIntField(jsonObj, "LastAirDropDay", 0);
            // LogoutTs is stored as DateTime.ToString text and read back with DateTime.Parse, both
            // of which use the current culture. A missing key falls back to the current local time
            // in that same text form.
            LogoutTs = DateTime.Parse(MyJsonHelper.GetStringField(jsonObj, "LogoutTs", DateTime.Now.ToString()));
            Position = MyJsonHelper.GetVector3Field(jsonObj, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObj, "Rotation");
            Stats = MyJsonHelper.GetDictStringFloat(jsonObj, "Stats");
            Skills = MyJsonHelper.GetDictStringFloat(jsonObj, "Skills");
            // The nested inventory section is handed whole to PlayerInventorySaveModel, which
            // parses its own fields.
            PlayerInventory = new PlayerInventorySaveModel(jsonObj["PlayerInventory"]);
        }

        /// <summary>
        /// Leaves every field at its default, so PlayerInventory must be assigned before
        /// GetSerializedJson, which calls into it directly.
        /// </summary>
        public PlayerSaveModel() { }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("SaveVersion", SaveVersion);
            json.AddField("CurrentCycleTime", CurrentCycleTime);
            json.AddField("CurrentGameDay", CurrentGameDay);
            json.AddField("LogoutTs", LogoutTs.ToString());
            json.AddField("TotalSecondsPlayed", TotalSecondsPlayed);
            json.AddField("LastAirDropDay", LastAirDropDay);
            json.AddField("CurrentScene", CurrentScene);
            MyJsonHelper.AddVector3(json, Position, "Position");
            MyJsonHelper.AddVector3(json, Rotation, "Rotation");
            MyJsonHelper.AddDictionaryStringFloat(json, Stats, "Stats");
            MyJsonHelper.AddDictionaryStringFloat(json, Skills, "Skills");
            json.AddField("PlayerInventory", PlayerInventory.GetSerializedJson());
            return json;
        }

  

    }
}
