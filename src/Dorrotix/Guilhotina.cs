/*
 * A one-shot trap. Each frame it casts two 20-unit rays straight down, from points half of width
 * to either side of its position. When either ray hits targetMask, it makes the knife body
 * dynamic, throws it down at downSpeed and stops checking.
 */
using UnityEngine;

namespace Dorrotix
{
    public class Guilhotina : MonoBehaviour
    {
        [SerializeField] private float width = 1f;
        [SerializeField] private LayerMask targetMask;
        [SerializeField] private Rigidbody2D knife;
        [SerializeField] private float downSpeed = 10f;

        private bool seeTarget;
        private bool active = true;

        private void Update()
        {
            if (active)
            {
                // With the default width of 1, the two rays start 0.5 units left and 0.5 units
                // right of the center.
                if (Physics2D.Raycast(transform.position - Vector3.right * width * 0.5f, 
                    Vector2.down, 20f, targetMask) ||
                    Physics2D.Raycast(transform.position + Vector3.right * width * 0.5f,
                    Vector2.down, 20f, targetMask))
                {
                    seeTarget = true;

                    knife.isKinematic = false;
                    knife.velocity = Vector2.down * downSpeed;

                    // active is never set back to true in this class, so the knife drops only
                    // once.
                    active = false;
                }
                else
                {
                    seeTarget = false;
                }
            }
        }
    }
}
