/*
 * Moves a body around a loop of waypoints at a constant speed once canMove is set, either in the
 * inspector or through Trigger, which Rope calls on its ends when it is cut. Update advances to
 * the next point when the body is within 0.03 units of the current one. FixedUpdate steps toward
 * the current point. After the last point it returns to the first.
 */
using UnityEngine;

namespace Dorrotix
{
    public class MoveLoop : MonoBehaviour, ITrigerable
    {
        [SerializeField] private bool canMove;
        [SerializeField] private float speed = 30f;
        [SerializeField] private Transform[] points;

        private Rigidbody2D myRb;
        private int currentPoint;

        private int NextPoint
        {
            get
            {
                // Wraps past the end; for example, with 3 points, index 2 is followed by 0.
                int nextPoint = currentPoint + 1;

                if(nextPoint >= points.Length)
                {
                    nextPoint = 0;
                }

                return nextPoint;
            }
        }

        private void Awake()
        {
            currentPoint = 0;
            myRb = GetComponent<Rigidbody2D>();
        }

        private void Update()
        {
            if (!canMove)
            {
                return;
            }

            // FixedUpdate clamps its final step to the remaining distance, so the body lands on
            // the point and this check passes.
            if(Utilities.CloseEnought(transform.position, points[currentPoint].position, 0.03f))
            {
                currentPoint = NextPoint;
            }
        }

        private void FixedUpdate()
        {
            if (!canMove)
            {
                return;
            }

            // Normalised, so the body moves at a constant speed whatever the distance; the last step
            // stops on the point.
            Vector2 direction = points[currentPoint].position - transform.position;
            // For example, speed 30 with a step of 0.02 s allows 0.6 units per step; with 0.4
            // units left, the body moves 0.4 units.
            float step = Mathf.Min(speed * Time.fixedDeltaTime, direction.magnitude);
            direction.Normalize();

            myRb.MovePosition(myRb.position + direction * step);
        }

        private void OnDrawGizmos()
        {
            for (int i = 0; i < points.Length; i++)
            {
                Gizmos.DrawSphere(points[i].position, 0.1f);
            }
        }

        /// <summary>
        /// Nothing in this class clears canMove again, so once triggered the body keeps looping.
        /// </summary>
        public void Trigger()
        {
            canMove = true;
        }
    }
}
