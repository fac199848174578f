// Stand-in for the Spine runtime's AnimationStateData: the mix (crossfade) times between animations.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationStateData
    {
        private readonly Dictionary<string, float> mixes = new Dictionary<string, float>();

        public void SetMix(string fromName, string toName, float duration)
        {
            mixes[fromName + "\n" + toName] = duration;
        }
    }
}
