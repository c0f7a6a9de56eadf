/*
 * Densifies a polyline into a smoother one. Each coordinate becomes an AnimationCurve keyed by
 * point index, its tangents are smoothed, and extra points are sampled between neighbouring inputs
 * at roughly segmentSize spacing, while the input points themselves are kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineSmoother : MonoBehaviour
{
    public static Vector3[] SmoothLine(Vector3[] inputPoints, float segmentSize)
    {
        // create animation curve objects from input points
        AnimationCurve xCurve = new AnimationCurve();
        AnimationCurve yCurve = new AnimationCurve();
        AnimationCurve zCurve = new AnimationCurve();

        Keyframe[] x = new Keyframe[inputPoints.Length];
        Keyframe[] y = new Keyframe[inputPoints.Length];
        Keyframe[] z = new Keyframe[inputPoints.Length];

        for (int i = 0; i < inputPoints.Length; i++)
        {
            x[i] = new Keyframe(i, inputPoints[i].x);
            y[i] = new Keyframe(i, inputPoints[i].y);
            z[i] = new Keyframe(i, inputPoints[i].z);
        }

        xCurve.keys = x;
        yCurve.keys = y;
        zCurve.keys = z;

        //create smoothed tangents within the curves
        for (int i = 0; i < inputPoints.Length; i++)
        {
            // Each key's in and out tangents are made equal, so the curves have no sharp corner at
            // the input points.
            xCurve.SmoothTangents(i, 0f);
            yCurve.SmoothTangents(i, 0f);
            zCurve.SmoothTangents(i, 0f);
        }

        // generate output points
        List<Vector3> outputPoints = new List<Vector3>();

        for (int i = 0; i < inputPoints.Length; i++)
        {
            //always add the first input point
            outputPoints.Add(inputPoints[i]);

            if (i + 1 < inputPoints.Length)
            {
                // Sets the number of sub-segments for this pair. For example, distance 1.0 and
                // segmentSize 0.25 give div 4, so j runs from 1 to 3 and adds points at times
                // i+0.25, i+0.5 and i+0.75. A pair closer than twice segmentSize gives div 0 or 1
                // and adds nothing.
                int div = (int)(Vector3.Distance(inputPoints[i], inputPoints[i + 1]) / segmentSize);

                for (int j = 1; j < div; j++)
                {
                    float time = (float)j / div + i;
                    Vector3 p = new Vector3(xCurve.Evaluate(time), yCurve.Evaluate(time), zCurve.Evaluate(time));
                    outputPoints.Add(p);
                }
            }
        }

        // return result
        return outputPoints.ToArray();
    }
}
