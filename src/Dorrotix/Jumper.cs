/*
 * A launch pad. Any collider entering its trigger whose own GameObject has an IJumpable gets
 * Jump(jumpForce), and the pad plays its Jump animation.
 */
using UnityEngine;

namespace Dorrotix
{
    public class Jumper : MonoBehaviour
    {
        [SerializeField] private float jumpForce = 20f;

        private Animator anim;

        private void Awake()
        {
            anim = GetComponent<Animator>();
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            IJumpable jumpable = collision.gameObject.GetComponent<IJumpable>();

            if (jumpable != null)
            {
                jumpable.Jump(jumpForce);

                anim.SetTrigger("Jump");
            }
        }
    }
}
