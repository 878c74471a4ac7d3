namespace Library.Math
{
    public static class MathFunctions
    {
        /// <summary>
        /// The width and height of each entry of the aspect-ratio list that every configuration
        /// form shows: 0-5 one display, 6-11 two, 12-17 three, 18 Cinema.
        /// </summary>
        private static readonly float[,] aspectRatios =
        {
            { 5, 4 }, { 4, 3 }, { 16, 10 }, { 15, 9 }, { 17, 10 }, { 16, 9 },
            { 10, 4 }, { 8, 3 }, { 32, 10 }, { 30, 9 }, { 34, 10 }, { 32, 9 },
            { 15, 4 }, { 12, 3 }, { 48, 10 }, { 45, 9 }, { 51, 10 }, { 48, 9 },
            { 2.39f, 1 }
        };

        /// <summary>
        /// The ratio of list entry index; 19 (Custom) and any index off the list give x / y.
        /// </summary>
        public static float GetAspectRatio(int index, int x, int y)
        {
            System.Drawing.PointF points = GetAspectRatioPoints(index, x, y);
            return points.X / points.Y;
        }

        /// <summary>
        /// The width and height of list entry index, as GetAspectRatio reads it.
        /// </summary>
        public static System.Drawing.PointF GetAspectRatioPoints(int index, int x, int y)
        {
            if (index >= 0 && index < aspectRatios.GetLength(0))
            {
                return new System.Drawing.PointF(aspectRatios[index, 0], aspectRatios[index, 1]);
            }

            return new System.Drawing.PointF(x, y);
        }

        public static int GreatestCommonDivisor(int a, int b)
        {
            while (b != 0)
            {
                int remainder = a % b;
                a = b;
                b = remainder;
            }

            return a;
        }

        /// <summary>
        /// The field of view that shows at newAspectRatio what fieldOfView showed at
        /// baseAspectRatio: 2 * atan(tan(fov / 2) * new / base), in radians.
        /// </summary>
        public static float CalculateFOVRadians(float baseAspectRatio, float newAspectRatio, float fieldOfView)
        {
            return (float)(2 * System.Math.Atan(System.Math.Tan(fieldOfView / 2) * CalculateAspectRatioInRelationTo(baseAspectRatio, newAspectRatio)));
        }

        /// <summary>
        /// CalculateFOVRadians with the field of view given and returned in degrees.
        /// </summary>
        public static float CalculateFOVDegrees(float baseAspectRatio, float newAspectRatio, float fieldOfView)
        {
            return RadiansToDegrees(CalculateFOVRadians(baseAspectRatio, newAspectRatio, DegreesToRadians(fieldOfView)));
        }

        public static float DegreesToRadians(float degrees)
        {
            return (float)(degrees * System.Math.PI / 180);
        }

        public static float RadiansToDegrees(float radians)
        {
            return (float)(radians * 180 / System.Math.PI);
        }

        public static float CalculateAspectRatioInRelationTo(float baseAspectRatio, float newAspectRatio)
        {
            return newAspectRatio / baseAspectRatio;
        }
    }
}
