/*
 * The game's random numbers: an int in [min, max), a float between min and max, and a chance given
 * in ten-thousandths, from one unseeded generator, so each game draws its own numbers.
 */
using System;

namespace MellaZo
{
    public static class RandomTool
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// max is excluded; min when the range is empty.
        /// </summary>
        public static int GetRandom(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return random.Next(min, max);
        }

        public static float GetRandom(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        /// <summary>
        /// True with the chance of probability in 10000.
        /// </summary>
        public static bool GetRandom(int probability)
        {
            return random.Next(0, 10000) < probability;
        }
    }
}
