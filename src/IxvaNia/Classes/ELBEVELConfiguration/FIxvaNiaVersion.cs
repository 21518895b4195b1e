/*
 * Holds three integer version parts: release, major and minor.
 */
namespace IxvaNia.Classes.ELBEVELConfiguration
{
    public struct FIxvaNiaVersion
    {
        public int _releaseVersion;
        public int _majorVersion;
        public int _minorVersion;
    }
}
