/*
 * Declares interop and data types for window and drive utilities: a native window-placement
 * layout, show-window command codes, and drive size figures held as ByteSize values.
 */
using System.Runtime.InteropServices;
using ByteSizeLib;

namespace DraroVia.ELBEVELUtilities
{
    /// <summary>
    /// Sequential layout keeps the declared field order for native marshaling; each Point adds two
    /// ints and the Rectangle adds four.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FTESWindowPlacement
    {
        public int                              length;
        public int                              flags;
        public int                              showCmd;
        public System.Drawing.Point             ptMinPosition;
        public System.Drawing.Point             ptMaxPosition;
        public System.Drawing.Rectangle         rcNormalPosition;
    }

    /// <summary>
    /// Values follow the Win32 ShowWindow command numbers; ShowMaximized and Maximize both equal 3,
    /// so converting 3 back to a name may give either.
    /// </summary>
    public enum ETESShowWindowType
    {
        Hide                            = 0,
        ShowNormal                      = 1,
        ShowMinimized                   = 2,
        ShowMaximized                   = 3,
        Maximize                        = 3,
        ShowNormalNoActivate            = 4,
        Show                            = 5,
        Minimize                        = 6,
        ShowMinNoActivate               = 7,
        ShowNoActivate                  = 8,
        Restore                         = 9,
        ShowDefault                     = 10,
        ForceMinimized                  = 11
    }

    /// <summary>
    /// Total, remaining and used space are ByteSize values from ByteSizeLib, not raw byte counts.
    /// </summary>
    public struct FTESDriveInfo
    {
        public string                           _driveName;
        public ByteSize                         _totalDriveSize;
        public ByteSize                         _remainDriveSize;
        public ByteSize                         _usageDriveSize;
    }
}
