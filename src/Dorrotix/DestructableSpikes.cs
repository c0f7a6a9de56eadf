/*
 * Spikes that are also killable, so a blast or any other Kill call removes the spike object.
 */
using UnityEngine;

namespace Dorrotix
{
    public class DestructableSpikes : Spikes, IKillable
    {
        public void Kill()
        {
            Destroy(gameObject);
        }
    }
}
