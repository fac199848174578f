// Stand-in for the Spine runtime's Skeleton: its tint alpha and the attachments set on its slots.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        public float A = 1;
        private readonly Dictionary<string, string> attachments = new Dictionary<string, string>();

        public void SetAttachment(string slotName, string attachmentName)
        {
            attachments[slotName] = attachmentName;
        }

        public void SetSlotsToSetupPose()
        {
            attachments.Clear();
        }
    }
}
