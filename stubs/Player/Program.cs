// Stand-in for the Unity player (the program's start): filled by the start issue.
namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
