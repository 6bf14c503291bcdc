using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace StealIth
{
    /// <summary>
    /// A light zone. LightColor holds lightTex's pixels, which Player reads for its visibility.
    /// </summary>
    class Light : bobject2d
    {
        public Texture2D lightTex;
        public Color[] LightColor;
    }
}
