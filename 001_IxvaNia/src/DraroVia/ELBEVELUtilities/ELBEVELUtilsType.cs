using System.Windows.Forms;

using ByteSizeLib;

namespace DraroVia.ELBEVELUtilities
{
    public enum ETESCryptographyType
    {
        None,
        MD5,
        SHA256,
        Max
    }
}

namespace DraroVia.ELBEVELUtilities
{
    public enum ETESVerbosity
    {
        None,
        Display,
        Warning,
        Error,
        Max
    }
}

namespace DraroVia.ELBEVELUtilities
{
    public enum ETESShowWindowType
    {
        Hide = 0,
        ShowNormal = 1,
        ShowMinimized = 2,
        ShowMaximized = 3,
        Maximize = 3,
        ShowNormalNoActivate = 4,
        Show = 5,
        Minimize = 6,
        ShowMinNoActivate = 7,
        ShowNoActivate = 8,
        Restore = 9,
        ShowDefault = 10,
        ForceMinimized = 11,
    }
}
