/*
 * Declares contracts for objects that can be killed, jumped on with a given force, or triggered.
 */
namespace Dorrotix
{
    public interface IKillable
    {
        void Kill();
    }

    public interface IJumpable
    {
        void Jump(float jumperForce);
    }

    public interface ITrigerable
    {
        void Trigger();
    }
}
