/*
 * Progress snapshot for a download: byte counts, elapsed seconds and a whole-number percentage.
 */
namespace DraroVia.ELBEVELComponents
{
    public struct FTESDownloadProgressData
    {
        public long      _bytesReceived;
        public long      _totalBytesToReceive;
        public double    _totalSeconds;
        public int       _progressPercentage;
    }
}
