/*
 * Holds window string ids as integer constants, 9000 and 9001, inside a nested static class.
 */
namespace DraroVia.ELBEVELLocalization
{
    public static class ELBEVELLocaleString
    {
        public static class ETESWindowString
        {
            public const int ETESWindowString_Panic_CDNIsEmpty = 9000;
            public const int ETESWindowString_Information_PleaseRestartAfterDownloadComplete = 9001;
        }
    }
}
