/*
 * Runs the in-game clock, where one day lasts 1200 seconds of play. Each frame IncTime advances
 * the cycle, works out the hours, minutes and temperature, and moves to the next day when a cycle
 * ends. A new day, and AddRealTimeSeconds, call UpdateDayData. UpdateDayData finds the month that
 * contains the current day, sets its name, day number and temperatures, may start a rain event,
 * and flags an air drop that Update handles on the next frame.
 */
using System;
using Controllers.ModelsManager;
using Controllers.World.Airplanes;
using Controllers.World.Wheather;
using Models.GameWorldData;
using UnityEngine;

namespace Controllers.World
{
    public class GameTimeController : MonoBehaviour
    {
        private Models.GameWorldData.MonthData _currentMonthData;
        private float _dayTemp;
        private float _nightTemp;
        /// <summary>
        /// Seconds of play in a full day. A cycle percent of 0 is midnight and 0.5 is noon.
        /// </summary>
        private float _fullCycleTime = 1200f;

        /// <summary>
        /// 130 seconds is 130/1200 of a day, so the clock starts at 2:36.
        /// </summary>
        private float _currentCycleTime = 130;
        private int _currentDay = 122;
        private int _daysInYear = 365;
        private GameManager _gameManager;
        private bool _airDropDue;

        public int Hours { get; private set; }
        public int Minutes { get; private set; }
        public int MonthDay { get; private set; }
        public string MonthName { get; private set; }
        public int CurrentTemp { get; private set; }

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _daysInYear = ModelsData.GameWorldData.DaysInYear;
            MainManagers.ServerTimeManager.SetFirstLaunchTime();
        }

        private void Update()
        {
            IncTime();
            if (_airDropDue)
            {
                // decided a frame after the day's data, once a new or loaded game has set the player's
                _airDropDue = false;
                var player = _gameManager.LevelManager.Player;
                var airplane = FindObjectOfType<PassingAirplane>();
                // At most one drop per day number: no drop while the airplane is already flying or
                // when the player has already had one on this day.
                if (airplane != null && !airplane.InFlight && player.LastAirDropDay != _currentDay)
                {
                    player.LastAirDropDay = _currentDay;
                    airplane.Init(_gameManager, _gameManager.LevelManager.WorldController.WeatherManager.SkyController.IsNight);
                    airplane.StartFlight();
                }
            }
        }

        public float GetDayNightCycleSmoothPercent()
        {
            return _currentCycleTime / _fullCycleTime;
        }
        
        private void IncTime()
        {
            _currentCycleTime += Time.deltaTime;
            if (_currentCycleTime > _fullCycleTime)
            {
                _currentCycleTime -= _fullCycleTime;
                _currentDay++;
                // Days run from 0 to _daysInYear - 1 and then wrap to 0.
                if (_currentDay >= _daysInYear)
                {
                    _currentDay = 0;
                }
                UpdateDayData();
            }
            float normTime = _currentCycleTime / _fullCycleTime;
            Hours = Mathf.FloorToInt(normTime * 24);
            // For example, a normTime of 0.55 gives 13.2 hours, so Hours is 13 and Minutes is
            // floor(792) - 780 = 12.
            Minutes = Mathf.FloorToInt(normTime * 24 * 60) - (Hours * 60);
            UpdateCurrentTemp();
        }

        public void UpdateDayData()
        {
            foreach (MonthData monthData in ModelsData.GameWorldData.MonthsData)
            {
                // Months are matched on inclusive start and end days. Each matching month is
                // applied in turn, so with overlapping ranges the last one wins, and a day in no
                // month keeps the previous values.
                if (monthData.StartDay <= _currentDay && monthData.EndDay >= _currentDay)
                {
                    _currentMonthData = monthData;
                    MonthDay = ((_currentDay - _currentMonthData.StartDay) + 1);
                    MonthName = monthData.Name;
                    _dayTemp = monthData.DayTemp;
                    _nightTemp = monthData.NightTemp;
                    // RainChance is a percentage: a value of 30 gives about a 30% chance of rain
                    // on each new day.
                    if (UnityEngine.Random.Range(0f, 100f) < monthData.RainChance)
                    {
                        NormalRainWeatherEvent normalRainWeatherEvent = new NormalRainWeatherEvent();
                        normalRainWeatherEvent.Initialize(_gameManager, UnityEngine.Random.Range(0.1f, 0.6f), UnityEngine.Random.Range(30, 60), UnityEngine.Random.Range(120, 240), UnityEngine.Random.Range(30, 60));
                        _gameManager.LevelManager.WorldController.WeatherManager.AddWeatherEvent(normalRainWeatherEvent);
                    }
                }
            }

            // Set whether or not a month matched; Update acts on it in the next frame.
            _airDropDue = true;
        }

        private void UpdateCurrentTemp()
        {
            // a is 1 at midnight and 0 at noon, so the temperature moves linearly between the
            // night and day values. At a percent of 0.25, a is 0.5 and the temperature is halfway
            // between.
            float a = Mathf.Abs((this.GetDayNightCycleSmoothPercent() - 0.5f) * 2);
            CurrentTemp = (int)Mathf.Lerp(_dayTemp, _nightTemp, a);
        }

        public float GetCurrentCycleTime()
        {
            return _currentCycleTime;
        }

        public int GetCurrentGameDay()
        {
            return _currentDay;
        }

        public void SetCurrentGameDay(int day)
        {
            _currentDay = day;
        }

        public void SetCurrentCycleTime(float time)
        {
            _currentCycleTime = time;
        }

        public void AddRealTimeSeconds(int seconds)
        {
            float totalTime = _currentDay + (_currentCycleTime + seconds) / _fullCycleTime;
            // For example, day 10 with a cycle time of 600, plus 1800 seconds, gives 10 +
            // 2400/1200 = 12.0: day 12 with a cycle time of 0. The day wraps at the length of the
            // year.
            _currentDay = Mathf.FloorToInt(totalTime) % _daysInYear;
            _currentCycleTime = _fullCycleTime * (totalTime % 1);
            UpdateDayData();
        }

        public float GetFullCycleTime()
        {
            return _fullCycleTime;
        }
    }
}
