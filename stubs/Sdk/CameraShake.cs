// Stands in for Thinksquirrel's CameraShake: nothing is rendered here, so a shake has nothing to move.
namespace ThinksquirrelSoftware.Utilities
{
    public class CameraShake
    {
        public static void Shake() { }
    }
}
