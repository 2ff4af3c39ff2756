// Stand-in for PathologicalGames PoolManager: the game only imports the namespace.
namespace PathologicalGames
{
    public static class PoolManager
    {
    }
}
