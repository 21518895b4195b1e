/*
 * Result passed to download callbacks: an error message and any downloaded text.
 */
namespace DraroVia.ELBEVELComponents
{
    public struct FTESDownloadCompleteData
    {
        public string      _errorMessage;
        public string      _downloadString;
    }
}
