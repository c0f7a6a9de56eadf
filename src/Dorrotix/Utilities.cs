/*
 * Tolerance checks. The scalar overloads test whether a lies within the closed range from b minus
 * delta to b plus delta. The vector overloads test whether the distance between the two points is
 * at most delta. For example, CloseEnought(3.8f, 3f, 1f) is true because 3.8 lies between 2 and 4.
 */
using UnityEngine;

namespace Dorrotix
{
    public class Utilities
    {
        public static bool CloseEnought(float a, float b, float delta)
        {
            return a >= b - delta && a <= b + delta;
        }

        public static bool CloseEnought(int a, int b, int delta)
        {
            return a >= b - delta && a <= b + delta;
        }

        public static bool CloseEnought(Vector2 a, Vector2 b, float delta)
        {
            return (a - b).magnitude <= delta;
        }

        /// <summary>
        /// The Vector3 overload includes z in the distance, unlike the Vector2 one.
        /// </summary>
        public static bool CloseEnought(Vector3 a, Vector3 b, float delta)
        {
            return (a - b).magnitude <= delta;
        }
    }
}
