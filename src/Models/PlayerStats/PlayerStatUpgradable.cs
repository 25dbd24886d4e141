/*
 * A skill whose points accumulate toward a list of cumulative level thresholds.
 */
using System.Collections.Generic;

namespace Models.PlayerStats
{
    public class PlayerStatUpgradable : PlayerStatBase
    {
        public int CurrentLevel;
        /// <summary>
        /// The thresholds are cumulative point totals. The list must be non-empty before AddPoints
        /// or either progress method is called.
        /// </summary>
        public List<float> MaxOnLevels; 

        public void AddLevels(List<float> levelsMax)
        {
            MaxOnLevels = levelsMax;
        }

        /// <summary>
        /// Points are never reset, and a call raises the level by at most one. For example,
        /// thresholds 100, 250 with 90 + 20 points give 110 and level 1. At the last level the
        /// value is capped at the final threshold.
        /// </summary>
        public void AddPoints(float points)
        {
            CurrentValue += points;

            if (CurrentValue >= MaxOnLevels[CurrentLevel])
            {
                if (MaxOnLevels.Count > CurrentLevel + 1)
                {
                    CurrentLevel++;
                }
                else
                {
                    CurrentValue = MaxOnLevels[CurrentLevel];
                }
            }
        }

        /// <summary>
        /// Fraction of the final threshold reached; for example, 600 of 1200 gives 0.5.
        /// </summary>
        public float GetProgressToMax()
        {
            return CurrentValue / MaxOnLevels[MaxOnLevels.Count - 1];
        }

        /// <summary>
        /// Compares the total points with the current level's threshold, not with points earned
        /// within the level.
        /// </summary>
        public float GetProgressToCurrentLevel()
        {
            return CurrentValue / MaxOnLevels[CurrentLevel];
        }
    }
}
