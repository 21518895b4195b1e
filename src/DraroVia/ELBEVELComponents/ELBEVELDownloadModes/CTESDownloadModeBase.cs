/*
 * Defines the contract for a download mode. Callers register progress and completion actions, then
 * request string or file downloads; derived classes do the work and invoke the stored actions. The
 * base download methods do nothing and GetDownloadFileSize returns 0, so a mode that does not
 * override them never reports completion.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace DraroVia.ELBEVELComponents.ELBEVELDownloadModes
{
    public abstract class CTESDownloadModeBase
    {
        protected Stopwatch _stopWatch = new Stopwatch();
        public virtual void InitDownloadMode() { }

        public virtual void ClearDownloadMode()
        {
            // Aborts only a thread that exists and is still running; a null or finished thread is
            // left alone.
            if (_downloadThread != null && _downloadThread.IsAlive)
                _downloadThread.Abort();
        }

        /// <summary>
        /// Download Value Report
        /// </summary>
        /// <param name="downloadProgressAction">Downloading Data for GUI</param>
        public void SetNotifyAction_DownloadProgress(Action<FTESDownloadProgressData> downloadProgressAction)
        {
            _downloadProgressNotifyAction = downloadProgressAction;
        }

        /// <summary>
        /// Complete Download Report
        /// </summary>
        /// <param name="downloadCompleteAction"></param>
        public void SetNotifyAction_DownloadComplete(Action<FTESDownloadCompleteData> downloadCompleteAction)
        {
            _downloadCompleteNotifyAction = downloadCompleteAction;
        }

        public virtual void DownloadStringAsync(Uri uri)
        {
        }

        public virtual void DownloadFileAsync(FTESDownloadAttribute downloadAttribute)
        {
        }

        public virtual long GetDownloadFileSize(string urlAddress)
        {
            return 0;
        }

        protected Thread _downloadThread;
        protected Action<FTESDownloadProgressData> _downloadProgressNotifyAction;
        protected Action<FTESDownloadCompleteData> _downloadCompleteNotifyAction;
    }
}
