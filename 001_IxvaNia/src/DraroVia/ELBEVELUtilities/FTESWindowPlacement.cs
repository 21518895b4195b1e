using System.Drawing;

namespace DraroVia.ELBEVELUtilities
{
    public struct FTESWindowPlacement
    {
        public int length;
        public int flags;
        public int showCmd;
        public Point ptMinPosition;
        public Point ptMaxPosition;
        public Rectangle rcNormalPosition;
    }
}
