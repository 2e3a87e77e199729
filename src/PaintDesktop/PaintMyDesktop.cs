using System;
using System.Drawing;

namespace PaintDesktop
{
    public static class PaintMyDesktop
    {
        public static Image Paint()
        {
            throw new NotImplementedException("Skins");
        }

        public static bool IsSameImage(Image first, Image second)
        {
            throw new NotImplementedException("Skins");
        }
    }
}
