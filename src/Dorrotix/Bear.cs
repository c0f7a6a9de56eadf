/*
 * An enemy that looks left and right for a Player-tagged killable within 20 units and walks toward
 * it until it is within one unit on the x axis. Update does the sensing and sets the animator
 * speed. FixedUpdate then moves the body using the flag and direction that Update left behind.
 * When a Player-tagged killable enters its trigger, it plays the attack animation and kills that
 * target 0.2 seconds later. The bear itself can be killed once and can be launched upward by a
 * jump pad.
 */
using System.Collections;
using UnityEngine;

namespace Dorrotix
{
    public class Bear : MonoBehaviour, IKillable, IJumpable
    {
        [SerializeField] private float moveSpeed = 10f;
        [SerializeField] private LayerMask targetMask;
        [SerializeField] private bool disableCollisionOnDeath = true;
        [SerializeField] private ParticleSystem blood;

        private bool isAlive = true;
        private bool seeTarget;
        private Vector2 moveDir;
        private Rigidbody2D target;
        private Rigidbody2D myRb;
        private Animator anim;
        private RaycastHit2D hit;

        private void Awake()
        {
            anim = GetComponentInChildren<Animator>();
            myRb = GetComponent<Rigidbody2D>();
        }

        private void Update()
        {
            if (!isAlive)
            {
                return;
            }

            // The ray starts half a unit above the pivot. The right side is tested first, so a
            // Player on both sides is chased to the right.
            hit = Physics2D.Raycast(transform.position + Vector3.up * 0.5f, Vector2.right, 20f, targetMask);

            if (hit && hit.collider.GetComponent<IKillable>() != null && hit.collider.CompareTag("Player"))
            {
                seeTarget = true;
                moveDir = Vector2.right;
            }
            else
            {
                hit = Physics2D.Raycast(transform.position + Vector3.up * 0.5f, Vector2.left, 20f, targetMask);

                if (hit && hit.collider.GetComponent<IKillable>() != null && hit.collider.CompareTag("Player"))
                {
                    seeTarget = true;
                    moveDir = Vector2.left;
                }
                else
                {
                    seeTarget = false;
                    moveDir = Vector2.zero;
                }
            }

            // Change state to animator
            anim.SetFloat("Speed", moveDir.magnitude);

            // hit holds the last ray cast, which is the left one whenever the right ray found no
            // Player. FixedUpdate reads target only while seeTarget is set.
            target = hit.rigidbody;
        }

        private void FixedUpdate()
        {
            // Movement stops inside a one-unit band on x. For example, a bear at x=3 with its
            // target at x=3.8 stays put.
            if (isAlive && seeTarget && !Utilities.CloseEnought(transform.position.x, target.position.x, 1f))
            {
                // At speed 10 and Unity's default fixed step of 0.02 s, the bear moves 0.2 units
                // per physics step.
                myRb.MovePosition(myRb.position + moveDir * moveSpeed * Time.fixedDeltaTime);
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (isAlive && collision.CompareTag("Player"))
            {
                if (collision.GetComponent<IKillable>() != null)
                {
                    // The Attack animation starts at once, while the Kill call waits 0.2 s inside
                    // KillTarget.
                    StartCoroutine(KillTarget(collision.GetComponent<IKillable>()));

                    anim.SetTrigger("Attack");
                }
            }
        }

        private IEnumerator KillTarget(IKillable target)
        {
            yield return new WaitForSeconds(0.2f);

            target.Kill();
        }

        ///////////////////////////////////////////////////
        ////////////////////// IKillable //////////////////
        ///////////////////////////////////////////////////
        public void Kill()
        {
            // This guard makes sure the blood effect, the Die trigger and the physics changes
            // happen only once.
            if (!isAlive)
            {
                return;
            }

            isAlive = false;

            blood.Play();

            anim.SetTrigger("Die");

            // The body is zeroed and made kinematic before its box collider is switched off, so it
            // no longer moves under physics once it stops colliding.
            if (disableCollisionOnDeath)
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                GetComponent<Rigidbody2D>().isKinematic = true;
                GetComponent<BoxCollider2D>().enabled = false;
            }
        }

        ///////////////////////////////////////////////////
        ////////////////////// IJumpable //////////////////
        ///////////////////////////////////////////////////
        public void Jump(float jumperForce)
        {
            // This replaces the whole velocity, so any horizontal motion is dropped and the bounce
            // depends only on jumperForce.
            myRb.velocity = new Vector2(0f, jumperForce);
        }
    }
}
