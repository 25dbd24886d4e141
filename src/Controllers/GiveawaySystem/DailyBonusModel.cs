/*
 * Holds one daily bonus entry read from JSON (icon name, day number and gift amount) and
 * classifies it against the time since first launch.
 */
using System;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Controllers.GiveawaySystem
{
    public class DailyBonusModel
    {
        public DailyBonusModel(JSONObject json, TimeSpan? timeFromFirstLaunch, string takedBonuses)
        {
            CoinsIconName = MyJsonHelper.GetStringField(json, "coins_icon_name");
            Day = MyJsonHelper.GetIntField(json, "day");
            Gift = MyJsonHelper.GetIntField(json, "gift");

            UpdateState(timeFromFirstLaunch, takedBonuses);
        }


        public string CoinsIconName { get; private set; }

        public int Day { get; private set; }

        public int Gift { get; private set; }

        public DailyBonusState State { get; set; }

        public void UpdateState(TimeSpan? time, string takedBonuses)
        {
            TimeSpan dayStart = TimeSpan.FromDays(Day);

            // Day N covers N up to N+1 days: with Day 2, 2.5 days gives Now, or Taken if "2" is in
            // the taken string, 3.1 gives Past and 1.5 gives Future; a null time fails both lifted
            // comparisons and ends in Future.
            if (time >= dayStart && time < dayStart + TimeSpan.FromDays(1))
            {
                State = takedBonuses.Contains(Day.ToString()) ? DailyBonusState.Taken : DailyBonusState.Now;
            }
            else if (dayStart < time)
            {
                State = DailyBonusState.Past;
            }
            else
            {
                State = DailyBonusState.Future;
            }
        }
    }
}
