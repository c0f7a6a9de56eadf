/*
 * A turret that fires the bomb prefab along a fixed direction when a 20-unit ray from the shoot
 * point finds an IKillable. It fires at most once every shootRate seconds.
 */
using UnityEngine;

namespace Dorrotix
{
    public class Canon : MonoBehaviour
    {
        [SerializeField] private float shootForce = 20f;
        [SerializeField] private float shootRate = 2f;
        [SerializeField] private Vector2 direction;
        [SerializeField] private Transform shootPoint;
        [SerializeField] private GameObject bomb;

        private float shootTimer;
        private RaycastHit2D hit;

        private void Awake()
        {
            // Starting the timer full lets the first shot go off as soon as a target is seen.
            shootTimer = shootRate;
        }

        private void Update()
        {
            shootTimer += Time.deltaTime;

            if (shootTimer >= shootRate)
            {
                // The ray stops at the first collider on any layer, so something in front of a
                // target blocks the shot.
                hit = Physics2D.Raycast(shootPoint.position, direction, 20f);

                if (hit)
                {
                    if (hit.collider.GetComponent<IKillable>() != null)
                    {
                        GameObject b = Instantiate(bomb, shootPoint.position, Quaternion.identity);
                        // direction is not normalised, so its length scales the launch speed. For
                        // example, (1, 0.5) with force 20 gives a velocity of (20, 10).
                        b.GetComponent<Rigidbody2D>().velocity = direction * shootForce;

                        // The timer resets only after a shot. While no target is seen it keeps
                        // growing, so the turret fires the moment a target appears.
                        shootTimer = 0f;
                    }
                }
            }
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawRay(shootPoint.position, direction);
        }
    }
}
