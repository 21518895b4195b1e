using System;

namespace DraroVia.ELBEVELComponents
{
    public struct FTESDownloadAttribute
    {
        public string _downloadURL;
        public string _installURL;
    }

    public struct FTESDownloadProgressData
    {
        public long _bytesReceived;
        public long _totalBytesToReceive;
        public double _totalSeconds;
        public int _progressPercentage;
    }

    public struct FTESDownloadCompleteData
    {
        public string _errorMessage;
        public string _downloadString;
    }

    public struct FTESDownloadStringInfo
    {
        public string _downloadStringAddress;
        public Action<FTESDownloadCompleteData> _downloadCompleteAction;
    }

    public struct FTESDownloadFileInfo
    {
        public System.Collections.Generic.List<FTESDownloadAttribute> _downloadAttributes;
        public Action<FTESDownloadCompleteData> _downloadCompleteAction;
    }
}
