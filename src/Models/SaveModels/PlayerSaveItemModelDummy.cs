/*
 * Declares one object-typed field per player save entry, from LogoutTs to ScenesData, with no
 * constructor, conversion or logic. Any value can be assigned to each of them.
 */
using Controllers;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Models.SaveModels
{
    public class PlayerSaveItemModelDummy
    {
        public object LogoutTs;
        public object CurrentCycleTime;
        public object TotalSecondsPlayed;
        public object LastAirDropDay;
        public object SaveVersion;
        public object OnBed;
        public object CurrentScene;
        public object Position;
        public object Rotation;
        public object Stats;
        public object UpgradableStats;
        public object RatingsValues;
        public object SavedCraft;
        public object PlayerInventory;
        public object LearnedRecipes;
        public object Conditions;
        public object ScenesData; 
    }
}
