// Stand-in for the Unity engine: Random, one shared generator.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random s_Generator = new System.Random();

        // Integers: min inclusive, max exclusive; min is returned when the range is empty.
        public static int Range(int min, int max)
        {
            if (max == min)
                return min;
            if (max > min)
                return s_Generator.Next(min, max);
            // Reversed bounds give a value in (max, min], as the engine does.
            return s_Generator.Next(max + 1, min + 1);
        }

        // Floats: both ends inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // A float in [0, 1], both ends inclusive.
        public static float value
        {
            get { return (float)(s_Generator.Next(0, 16777217) / 16777216.0); }
        }
    }
}
