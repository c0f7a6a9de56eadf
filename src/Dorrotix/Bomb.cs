/*
 * A projectile that explodes on its first collision. It spawns the effect prefab, calls Kill on
 * every IKillable whose collider overlaps a circle of explosionRadius around it, and then destroys
 * itself.
 */
using UnityEngine;

namespace Dorrotix
{
    public class Bomb : MonoBehaviour
    {
        [SerializeField] private float explosionRadius = 2f;
        [SerializeField] private GameObject explosionEffect;

        private void OnCollisionEnter2D(Collision2D collision)
        {
            Explode();
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.DrawWireSphere(transform.position, explosionRadius);
        }

        private void Explode()
        {
            Instantiate(explosionEffect, transform.position, Quaternion.identity);

            Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, explosionRadius);
            // An object with several colliders in range gets one Kill call per collider, so Kill
            // has to tolerate repeated calls.
            foreach (Collider2D target in hits)
            {
                IKillable killable = target.GetComponent<IKillable>();
                if (killable != null)
                {
                    killable.Kill();
                }
            }

            Destroy(gameObject);
        }
    }
}
