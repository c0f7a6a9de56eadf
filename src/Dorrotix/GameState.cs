/*
 * Lists the game's three top-level phases: menu, gameplay and game over.
 */
namespace Dorrotix
{
    public enum GameState
    {
        Menu,
        Gameplay,
        GameOver
    }
}
