/*
 * Pairs a remote download address with the local path it installs to.
 */
namespace DraroVia.ELBEVELComponents
{
    public struct FTESDownloadAttribute
    {
        public string      _downloadURL;
        public string      _installURL;
    }
}
