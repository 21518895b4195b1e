using ByteSizeLib;

namespace DraroVia.ELBEVELUtilities
{
    public struct FTESDriveInfo
    {
        public string _driveName;
        public ByteSize _totalDriveSize;
        public ByteSize _remainDriveSize;
        public ByteSize _usageDriveSize;
    }
}
