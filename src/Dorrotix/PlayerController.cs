using UnityEngine;

namespace Dorrotix
{
    public class PlayerController : MonoBehaviour, IKillable
    {
        [SerializeField] private float moveSpeed = 3f;
        [SerializeField] private Vector2 moveDir = Vector2.right;

        /// <summary>
        /// Raised on landing, so the ropes still tied to the player fade.
        /// </summary>
        public event System.Action OnRopeFade;

        private PlayerState state = PlayerState.Tied;
        private Rigidbody2D myRb;
        private Animator anim;

        private void Awake()
        {
            anim = GetComponentInChildren<Animator>();
            myRb = GetComponent<Rigidbody2D>();
        }

        private void FixedUpdate()
        {
            if (state != PlayerState.Running)
            {
                return;
            }

            myRb.MovePosition(myRb.position + moveDir * moveSpeed * Time.fixedDeltaTime);

            // Change state to animator
            anim.SetFloat("Speed", moveDir.magnitude);
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (state == PlayerState.Tied && collision.gameObject.CompareTag("Floor"))
            {
                state = PlayerState.Running;

                if (OnRopeFade != null)
                {
                    OnRopeFade();
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if ((state == PlayerState.Tied || state == PlayerState.Running) && collision.GetComponent<Door>() != null)
            {
                state = PlayerState.Finished;

                GameManager.Instance.Win();
            }
        }

        ///////////////////////////////////////////////////
        ////////////////////// IKillable //////////////////
        ///////////////////////////////////////////////////
        public void Kill()
        {
            // Neither a dead nor a finished player can lose.
            if (state == PlayerState.Dead || state == PlayerState.Finished)
            {
                return;
            }

            state = PlayerState.Dead;

            anim.SetTrigger("Die");

            GameManager.Instance.Lost();
        }
    }
}
