/*
 * Mirrors a progress int per world and course from PlayerPrefs into a rows-by-columns array. Set
 * writes both store and array. A course counts as completed when its value is non-zero.
 */
using UnityEngine;

namespace Runner.MyIO
{
    public class ProgressManager : PrefsManager
    {
        private readonly int[,] indicators;

        public ProgressManager(int rows, int columns)
        {
            indicators = new int[rows, columns];
            for (int world = 0; world < rows; ++world)
            {
                for (int course = 0; course < columns; ++course)
                {
                    // A key that was never saved reads as 0, meaning not completed.
                    int progress = PlayerPrefs.GetInt(Encode(world, course, "progress"), 0);
                    indicators[world, course] = progress;
                }
            }
        }
        public void Clear()
        {
            for (int world = 0; world < indicators.GetLength(0); ++world)
            {
                for (int course = 0; course < indicators.GetLength(1); ++course)
                {
                    PlayerPrefs.SetInt(Encode(world, course, "progress"), 0);
                    indicators[world, course] = 0;
                }
            }
        }
        public void Set(int world, int course, int value)
        {
            PlayerPrefs.SetInt(Encode(world, course, "progress"), value);
            indicators[world, course] = value;
        }
        /// <summary>
        /// True only if every course in the row is non-zero. With zero columns the loop never runs
        /// and the result is true.
        /// </summary>
        public bool HasCompleted(int world)
        {
            for (int course = 0; course < indicators.GetLength(1); ++course)
            {
                if (!HasCompleted(world, course))
                    return false;
            }
            return true;
        }
        public bool HasCompleted(int world, int course)
        {
            // Out-of-range indices throw IndexOutOfRangeException.
            return indicators[world, course] != 0;
        }
    }
}
