/*
 * Distinguishes player, enemy and beast characters.
 */
namespace Dorrotix
{
    public enum CharacterType
    {
        Player,
        Enemy,
        Beast
    }
}
