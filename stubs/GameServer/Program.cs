// Stand-in for the game's server (not the real one): filled by the server-calls issue.
namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
