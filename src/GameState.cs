/*
 * Declares the GameState namespace with an empty internal marker class.
 */
namespace GameState
{
    internal static class GameStateNamespace { }
}
