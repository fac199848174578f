// Stand-in for HOTween (Holoville.HOTween.HOTween): the game only initialises it and runs no HOTween tweens.
namespace Holoville.HOTween
{
    public class HOTween
    {
        public static bool initialized;

        public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowOverwriteManager)
        {
            initialized = true;
        }
    }
}
