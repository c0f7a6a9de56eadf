/*
 * Plays the hit sound when a collision's relative speed, squared, exceeds trashhold. With 30 that
 * means a speed above about 5.48 units per second.
 */
using UnityEngine;

namespace Dorrotix
{
    public class PlayOnHit : MonoBehaviour
    {
        private float trashhold = 30f;

        private void OnCollisionEnter2D(Collision2D collision)
        {
            float forceMagnitude = collision.relativeVelocity.magnitude;
            if (forceMagnitude * forceMagnitude > trashhold)
            {
                SoundManager.Instance.Hit();
            }
        }
    }

}
