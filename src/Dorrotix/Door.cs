/*
 * Fires the Open trigger on the Animator on this same object each time a Player-tagged collider
 * enters the door's trigger.
 */
using UnityEngine;

namespace Dorrotix
{
    public class Door : MonoBehaviour
    {
        private Animator anim;

        private void Awake()
        {
            anim = GetComponent<Animator>();
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player"))
            {
                anim.SetTrigger("Open");
            }
        }
    }
}
