/*
 * Parses the game world's calendar from JSON. It reads the length of the year and builds one
 * MonthData per entry under "months", each holding that month's day range, day and night
 * temperatures, and rain chance.
 */
using System.Collections.Generic;
using ThirdParty.JSON;
using WorkWithFiles;

namespace Models.GameWorldData
{
    public class GameWorldTimeData
    {
        public List<MonthData> MonthsData { get; private set; }
        public int DaysInYear { get; private set; }

        public GameWorldTimeData(JSONObject json)
        {
            // 0 is the default passed to the helper for "days_in_year".
            DaysInYear = MyJsonHelper.GetIntField(json, "days_in_year", 0);
            MonthsData = new List<MonthData>();
            var monthsJson = MyJsonHelper.GetDictStringObject(json, "months");
            // Months are added in the order the dictionary's Values enumerate them. They are not
            // sorted by StartDay.
            foreach (var jsonObject in monthsJson.Values)
            {
                var newMonthData = new MonthData(jsonObject);
                MonthsData.Add(newMonthData);
            }
        }
    }

    public class MonthData
    {
        public string Name { get; private set; }
        public int StartDay { get; private set; }
        public int EndDay { get; private set; }
        public int DayTemp { get; private set; }
        public int NightTemp { get; private set; }
        public float RainChance { get; private set; }

        public MonthData(JSONObject inputJson)
        {
            Name = inputJson["name"].str;
            // JSON numbers come back as float through .n. The int casts truncate, so 3.9 becomes
            // 3, while RainChance keeps the float value.
            StartDay = (int) inputJson["start_day"].n;
            EndDay = (int) inputJson["end_day"].n;
            DayTemp = (int) inputJson["day_temp"].n;
            NightTemp = (int) inputJson["night_temp"].n;
            RainChance = inputJson["rain_chance"].n;
        }
    }
}
