/*
 * Requests a text download from one address and reports the result through a single callback.
 */
using System;

namespace DraroVia.ELBEVELComponents
{
    public struct FTESDownloadStringInfo
    {
        public string                           _downloadStringAddress;
        public Action<FTESDownloadCompleteData> _downloadCompleteAction;
    }
}
