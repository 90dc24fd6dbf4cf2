/*
 * Clamps a double into [min, max]; for example, 7 clamped to (0, 5) gives 5 and -2 gives 0.
 */
using System;
using System.Linq;

namespace elvenex.Helpers
{
    public static class DoubleExtensions
    {
        public static double Clamp(this double self, double min, double max)
        {
            return Math.Min(max, Math.Max(self, min));
        }
    }
}
