using UnityEngine;

namespace TalroDor.JumpJumpJump
{
    /// <summary>
    /// Small helpers of the mini-game: memory clean-up, scores kept in PlayerPrefs, random numbers.
    /// </summary>
    public static class Util
    {
        private const string BestKey = "BEST_SCORE";
        private const string LastKey = "LAST_SCORE";

        /// <summary>
        /// Frees what the previous run left behind before a new world is built.
        /// </summary>
        public static void CleanMemory()
        {
            System.GC.Collect();
        }

        public static int GetBestScore()
        {
            return PlayerPrefs.GetInt(BestKey, 0);
        }

        public static int GetLastScore()
        {
            return PlayerPrefs.GetInt(LastKey, 0);
        }

        /// <summary>
        /// Stores the score of the run just ended; a score above the best also becomes the best.
        /// </summary>
        public static void SetLastScore(int score)
        {
            PlayerPrefs.SetInt(LastKey, score);
            if (score > GetBestScore())
            {
                PlayerPrefs.SetInt(BestKey, score);
            }
            PlayerPrefs.Save();
        }

        /// <summary>
        /// A random number from min (inclusive) to max.
        /// </summary>
        public static float GetRandomNumber(int min, int max)
        {
            return UnityEngine.Random.Range((float)min, (float)max);
        }
    }
}
