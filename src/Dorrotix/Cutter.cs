/*
 * When the blade's trigger touches a Chain-tagged collider, it plays the cut sound and asks the
 * Rope that owns that link to split there.
 */
using UnityEngine;

namespace Dorrotix
{
    public class Cutter : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Chain"))
            {
                // Links are instantiated as children of their Rope object, so the rope is found by
                // searching upward from the link.
                Rope rope = collision.GetComponentInParent<Rope>();

                if(rope != null)
                {
                    SoundManager.Instance.Cut();

                    rope.Cut(collision.transform, transform.position);
                }
            }
        }
    }
}
