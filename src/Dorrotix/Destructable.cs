/*
 * A killable that destroys its whole GameObject when Kill is called, for example by a bomb or by
 * spikes.
 */
using UnityEngine;

namespace Dorrotix
{
    public class Destructable : MonoBehaviour, IKillable
    {
        public void Kill()
        {
            Destroy(gameObject);
        }
    }
}
