/*
 * The constructor loads the DailyBonus reference once as a map of JSON entries, and
 * CheckDailyBonus turns each entry into a DailyBonusModel for the current time since first launch.
 * DailyBonusAvailable tells the view whether a claim is possible, and DailyBonusItemView clears it
 * after a claim.
 */
using System;
using System.Collections.Generic;
using Controllers.GameReferences;
using Controllers.MainManagers;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Controllers.GiveawaySystem
{
    public class GiveawayManager
    {
        private GameManager _gameManager;
 
        public bool DailyBonusAvailable ;

        Dictionary<string,JSONObject> _bonusDict;
        public List<DailyBonusModel> DailyBonusesModels;
         
        public GiveawayManager(GameManager gameManager)
        {
            _gameManager = gameManager;

            
            var jsonStr = _gameManager.ReferencesManager.GetReference(ReferencesNames.DailyBonus);
            var json = new JSONObject(jsonStr);
            _bonusDict = MyJsonHelper.ConvertToDictStringObject(json);
            DailyBonusesModels = new List<DailyBonusModel>();
        }

        public void CheckDailyBonus()
        {
            var serverTime = ServerTimeManager.GetTimeSpanFromFirstLaunch();

            if (serverTime != null)
            {
                // Models are built only for a time between one and five days inclusive; otherwise,
                // or when the time is null, the list and DailyBonusAvailable keep their previous
                // values.
                if ( serverTime >= TimeSpan.FromDays(1) && serverTime <= TimeSpan.FromDays(5))
                {
                    string takedBonus = string.Empty;

                    if (PlayerPrefs.HasKey("TakedDailyBonus"))
                    {
                        takedBonus = PlayerPrefs.GetString("TakedDailyBonus");
                    }
                    
                    foreach (var pair in _bonusDict)
                    {
                        // Models are appended and the list is never cleared, so each call adds a
                        // full new set.
                        DailyBonusesModels.Add(new DailyBonusModel(pair.Value, serverTime, takedBonus));
                    }

                    bool dailyBonusTaked = false;
                    foreach (var model in DailyBonusesModels)
                    {
                        // Taken is only assigned to a model whose day window contains the current
                        // time, so this tests whether today's bonus was already claimed.
                        if (model.State == DailyBonusState.Taken)
                        {
                            dailyBonusTaked = true;
                            break;
                        }
                    }
                    DailyBonusAvailable = !dailyBonusTaked;
                }
            }
        }
    }
}
