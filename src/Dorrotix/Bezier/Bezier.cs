/*
 * Evaluates quadratic and cubic Bézier curves at parameter t by nested linear interpolation
 * between the control points.
 */
using UnityEngine;

namespace Dorrotix.Bezier
{
    public class Bezier
    {
        public static Vector3 Quadratic(Vector3 A, Vector3 B, Vector3 C, float t)
        {
            Vector3 Q0 = Vector3.Lerp(A, B, t);
            Vector3 Q1 = Vector3.Lerp(B, C, t);
            // Example at t=0.5 with A=(0,0,0), B=(1,1,0), C=(2,0,0): Q0=(0.5,0.5,0) and
            // Q1=(1.5,0.5,0), so the result is (1,0.5,0).
            Vector3 Q2 = Vector3.Lerp(Q0, Q1, t);

            return Q2;
        }

        public static Vector3 Cubic(Vector3 A, Vector3 B, Vector3 C, Vector3 D, float t)
        {
            // Vector3.Lerp clamps t to 0..1, so the curve never extrapolates past A or D.
            Vector3 Q0 = Quadratic(A, B, C, t);
            Vector3 Q1 = Quadratic(B, C, D, t);
            Vector3 R = Vector3.Lerp(Q0, Q1, t);

            return R;
        }
    }
}
