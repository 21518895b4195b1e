/*
 * Downloads a string or a file with WebClient on a background thread and turns WebClient's
 * progress and completion events into FTESDownloadProgressData and FTESDownloadCompleteData
 * records, which go to the inherited notify actions through ELBEVELUtils.SafeInvoke. Both download
 * methods call the base method first. They then abort a previous download thread that is still
 * alive and store the new thread in the shared _downloadThread field. The shared _stopWatch starts
 * when the thread body runs, gives elapsed seconds to each progress record and is reset by the
 * completion handlers. A failed download still reaches the complete action, with a localized
 * message in _errorMessage, while success leaves _errorMessage empty.
 */
using System;
using System.Text;
using System.Threading;
using System.IO;
using System.Net;
using System.ComponentModel;
using DraroVia.ELBEVELUtilities;

namespace DraroVia.ELBEVELComponents.ELBEVELDownloadModes
{
    /// <summary>
    /// Uses _downloadThread, _stopWatch, _downloadProgressNotifyAction and
    /// _downloadCompleteNotifyAction, none of which are declared here, so they are inherited
    /// through the base class chain.
    /// </summary>
    internal class CTESDownloadModeWebClient : CTESDownloadModeBase
    {
        /// <summary>
        /// Adds no setup of its own beyond the base call.
        /// </summary>
        public override void InitDownloadMode()
        {
            base.InitDownloadMode();
        }

        /// <summary>
        /// Adds no cleanup of its own beyond the base call.
        /// </summary>
        public override void ClearDownloadMode()
        {
            base.ClearDownloadMode();
        }

        public override void DownloadStringAsync(Uri uri)
        {
            base.DownloadStringAsync(uri);

            // Only one download thread is tracked: a thread from an earlier call that is still
            // alive is aborted before the field is overwritten, and the null check covers the very
            // first call.
            if (null != _downloadThread && _downloadThread.IsAlive)
            {
                _downloadThread.Abort();
            }

            // The thread body starts the timer, subscribes the handlers and starts the request;
            // results arrive later through the two event handlers, not as a return value of this
            // method.
            _downloadThread = new Thread(() =>
            {
                // Timing starts when the thread runs rather than when this method is called, and
                // the completion handler's Reset returns it to zero for the next download.
                _stopWatch.Start();

                using(WebClient webClient = new WebClient())
                {
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnEvent_DownloadStringProgressChanged);
                    webClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(OnEvent_DownloadStringCompleted);
                    webClient.DownloadStringAsync(uri);
                }
            });
            // A background thread does not keep the process alive when the application exits.
            _downloadThread.IsBackground = true;
            _downloadThread.Start();
        }

        public override void DownloadFileAsync(FTESDownloadAttribute downloadAttribute)
        {
            base.DownloadFileAsync(downloadAttribute);

            if (null != _downloadThread && _downloadThread.IsAlive)
            {
                _downloadThread.Abort();
            }

            _downloadThread = new Thread(() =>
            {
                // _installURL is used as a local file path: its folder, for example C:\Game\Data
                // for C:\Game\Data\a.pak, is created first so WebClient has a directory to write
                // the file into.
                string downloadDirName = Path.GetDirectoryName(downloadAttribute._installURL);
                if (!Directory.Exists(downloadDirName))
                {
                    Directory.CreateDirectory(downloadDirName);
                }

                _stopWatch.Start();

                using(WebClient webClient = new WebClient())
                {
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnEvent_DownloadFileProgressChanged);
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnEvent_DownloadFileCompleted);
                    // Reads from _downloadURL, parsed into a Uri, and saves to the local path
                    // _installURL.
                    webClient.DownloadFileAsync(new Uri(downloadAttribute._downloadURL), downloadAttribute._installURL);
                }
            });
            _downloadThread.IsBackground = true;
            _downloadThread.Start();
        }

        /// <summary>
        /// Returns 0 on every path, including when the Uri constructor or OpenReadAsync throws; the
        /// read itself finishes later in the handler.
        /// </summary>
        public override long GetDownloadFileSize(string urlAddress)
        {
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    webClient.OpenReadCompleted += new OpenReadCompletedEventHandler((object sender, OpenReadCompletedEventArgs args) =>
                    {
                        if (null != args.Error)
                        {
                            args.Error.ToString();
                        }
                        else
                        {
                            // On success the handler only closes the stream that OpenReadAsync
                            // opened.
                            args.Result.Close();
                        }
                    });

                    webClient.OpenReadAsync(new Uri(urlAddress));
                    return 0L;
                }
            }
            catch (Exception)
            {
                return 0L;
            }
        }

        private void OnEvent_DownloadStringProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            FTESDownloadProgressData progressData = new FTESDownloadProgressData();
            // Elapsed time counts from the Start in the download thread, so it covers the whole
            // transfer so far.
            progressData._totalSeconds = _stopWatch.Elapsed.TotalSeconds;
            progressData._bytesReceived = e.BytesReceived;
            // WebClient reports -1 here when the total length is not known.
            progressData._totalBytesToReceive = e.TotalBytesToReceive;
            progressData._progressPercentage = e.ProgressPercentage;

            ELBEVELUtils.SafeInvoke(_downloadProgressNotifyAction, progressData);
        }

        private void OnEvent_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // Reset stops and zeroes the timer before the notify action runs, so a download
            // started from inside that action times from zero.
            _stopWatch.Reset();

            if (null == e.Error)
            {
                FTESDownloadCompleteData downloadCompleteData = new FTESDownloadCompleteData();
                downloadCompleteData._errorMessage = string.Empty;
                // Result is read only on this branch, because reading Result after an error
                // throws.
                downloadCompleteData._downloadString = e.Result;
                ELBEVELUtils.SafeInvoke(_downloadCompleteNotifyAction, downloadCompleteData);
            }
            else
            {
                // The global string 99998 serves as a composite format pattern; its {0} receives
                // the text of the innermost exception returned by GetBaseException.
                string errorMessage = CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString(99998);
                StringBuilder messageBuilder = new StringBuilder();
                messageBuilder.AppendFormat(errorMessage, e.Error.GetBaseException().ToString());

                FTESDownloadCompleteData downloadCompleteData = new FTESDownloadCompleteData();
                downloadCompleteData._errorMessage = messageBuilder.ToString();
                ELBEVELUtils.SafeInvoke(_downloadCompleteNotifyAction, downloadCompleteData);
            }
        }

        /// <summary>
        /// Same mapping as the string progress handler; the two share the timer and the progress
        /// action.
        /// </summary>
        private void OnEvent_DownloadFileProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            FTESDownloadProgressData progressData = new FTESDownloadProgressData();
            progressData._totalSeconds = _stopWatch.Elapsed.TotalSeconds;
            progressData._bytesReceived = e.BytesReceived;
            progressData._totalBytesToReceive = e.TotalBytesToReceive;
            progressData._progressPercentage = e.ProgressPercentage;

            ELBEVELUtils.SafeInvoke(_downloadProgressNotifyAction, progressData);
        }

        /// <summary>
        /// Mirrors the string completion handler except that a successful file download carries no
        /// _downloadString; the file sits at the _installURL the caller chose.
        /// </summary>
        private void OnEvent_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            _stopWatch.Reset();

            if (null == e.Error)
            {
                FTESDownloadCompleteData downloadCompleteData = new FTESDownloadCompleteData();
                downloadCompleteData._errorMessage = string.Empty;
                ELBEVELUtils.SafeInvoke(_downloadCompleteNotifyAction, downloadCompleteData);
            }
            else
            {
                string errorMessage = CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString(99998);
                StringBuilder messageBuilder = new StringBuilder();
                messageBuilder.AppendFormat(errorMessage, e.Error.GetBaseException().ToString());

                FTESDownloadCompleteData downloadCompleteData = new FTESDownloadCompleteData();
                downloadCompleteData._errorMessage = messageBuilder.ToString();
                ELBEVELUtils.SafeInvoke(_downloadCompleteNotifyAction, downloadCompleteData);
            }
        }
    }
}
