/*
 * A stat that changes by deltas clamped to its range, or drains at a fixed rate over time.
 */
using UnityEngine;

namespace Models.PlayerStats
{
    public class PlayerStatChanging : PlayerStatBase
    {
        public float BaseChangeSpeed;


        /// <summary>
        /// Adds the change, then clamps it. Returns -1 when clamped to the minimum, 1 when clamped
        /// to the maximum, and 0 otherwise. For example, Health at 95 plus 10 gives 100 and returns
        /// 1.
        /// </summary>
        public int UpdateStat(float changeAmount)
        {
            CurrentValue += changeAmount;

            if (CurrentValue < MinValue)
            {
                CurrentValue = MinValue;
                return -1;
            }
            if (CurrentValue > MaxValue)
            {
                CurrentValue = MaxValue;
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Drains at BaseChangeSpeed per second and ignores MinValue. One step can overshoot below
        /// 0, and the next call resets it to 0; for example, 0.5 − 1×0.9 gives −0.4, then 0.
        /// </summary>
        public void UpdateStatTimed(float deltaTime)
        {
            if (CurrentValue > 0)
            {
                CurrentValue -= deltaTime * BaseChangeSpeed;
            }
            else
            {
                CurrentValue = 0;
            }
        }
    }
}
