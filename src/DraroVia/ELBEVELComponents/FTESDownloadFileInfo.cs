/*
 * Bundles several download attributes with one callback that receives the overall
 * FTESDownloadCompleteData result.
 */
using System;
using System.Collections.Generic;

namespace DraroVia.ELBEVELComponents
{
    public struct FTESDownloadFileInfo
    {
        public List<FTESDownloadAttribute> _downloadAttributes;
        public Action<FTESDownloadCompleteData> _downloadCompleteAction;
    }
}
