/*
 * Lists the player's possible states: tied, running, finished and dead.
 */
using UnityEngine;

namespace Dorrotix
{
    public enum PlayerState
    {
        Tied,
        Running,
        Finished,
        Dead,
    }
}
