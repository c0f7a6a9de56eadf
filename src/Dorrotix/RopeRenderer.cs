/*
 * Draws a rope as a smoothed line through its chain positions whenever the owning Rope calls
 * DrawRope. Once isFading is set, it fades the line's alpha each frame and finally destroys its
 * parent rope object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dorrotix
{
    public class RopeRenderer : MonoBehaviour
    {
        [SerializeField] private LineRenderer lineRenderer;
        public float details = 0.15f;

        [HideInInspector] public bool isFading;
        private Color ropeColor;

        private void Awake()
        {
            ropeColor = Color.white;
        }

        private void Update()
        {
            if (isFading)
            {
                Fade();
            }
        }

        private void Fade()
        {
            // The fade depends on frame rate: each frame removes 6% of the remaining alpha.
            // Starting from 1, it falls to 0.05 after 49 frames.
            ropeColor.a = Mathf.Lerp(ropeColor.a, 0f, 0.06f);

            lineRenderer.startColor = ropeColor;
            lineRenderer.endColor = ropeColor;

            if(ropeColor.a <= 0.05f)
            {
                // The renderer is instantiated as a child of its Rope, so this destroys the rope,
                // its links and the renderer itself.
                Destroy(transform.parent.gameObject);
            }
        }

        public void DrawRope(List<Transform> chainList)
        {
            List<Vector3> positions = new List<Vector3>();

            for (int i = 0; i < chainList.Count; i++)
            {
                // Entries whose objects have been destroyed compare equal to null and are skipped,
                // so the line still runs through the remaining points.
                if(chainList[i] != null)
                {
                    positions.Add(chainList[i].position);
                }
            }

            Vector3[] curvedPositions = LineSmoother.SmoothLine(positions.ToArray(), details);

            lineRenderer.positionCount = curvedPositions.Length;
            lineRenderer.SetPositions(curvedPositions);
        }
    }
}
