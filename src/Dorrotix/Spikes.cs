/*
 * A hazard that calls Kill on IKillable objects through trigger contact, solid collision, or both,
 * depending on mode. If deactivateOnGround is set, touching a Floor-tagged object stops it from
 * killing anything. If disableCollisionOnGround is also set, it then turns off its collider and
 * freezes its body one second later.
 */
using UnityEngine;

namespace Dorrotix
{
    public class Spikes : MonoBehaviour
    {
        public enum Mode { Trigger, Collider, Both }
        public Mode mode;
        [SerializeField] private bool deactivateOnGround;
        [SerializeField] private bool disableCollisionOnGround;

        private bool active = true;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (!active)
            {
                return;
            }

            // The trigger path looks for IKillable on the collider's own object, and the collision
            // path looks on the other object of the contact.
            if (mode == Mode.Trigger || mode == Mode.Both)
            {
                IKillable killable = collision.GetComponent<IKillable>();
                if (killable != null)
                {
                    killable.Kill();
                }
            }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (!active)
            {
                return;
            }

            if (mode == Mode.Collider || mode == Mode.Both)
            {
                IKillable killable = collision.gameObject.GetComponent<IKillable>();
                if (killable != null)
                {
                    killable.Kill();
                }
            }

            // The floor check runs in every mode, including Trigger-only.
            if (collision.gameObject.CompareTag("Floor"))
            {
                if (deactivateOnGround)
                {
                    active = false;

                    if (disableCollisionOnGround)
                    {
                        // Invoked by name with a 1-second delay; active is already false by then,
                        // so no kills happen in between.
                        Invoke("DisableCollision", 1f);
                    }
                }
            }
        }

        private void DisableCollision()
        {
            // This step needs a Collider2D and a Rigidbody2D on this same object.
            GetComponent<Collider2D>().enabled = false;

            Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();
            // The body is made kinematic and its linear and angular velocity are cleared, so it
            // stays where it landed.
            rigidbody.isKinematic = true;
            rigidbody.velocity = Vector2.zero;
            rigidbody.angularVelocity = 0f;
        }
    }
}
