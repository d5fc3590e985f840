// Stand-in for the Spine runtime's Skeleton: holds its skin name and tint colour (nothing is drawn).
namespace Spine
{
    public class Skeleton
    {
        public float R = 1, G = 1, B = 1, A = 1;

        public string SkinName { get; private set; }

        public void SetSkin(string skinName) { SkinName = skinName; }
    }

    // Named by the vendored fragment TextureLoader; nothing uses it.
    public class AtlasPage { }
}
