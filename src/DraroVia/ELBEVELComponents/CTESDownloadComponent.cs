/*
 * Runs one download job at a time, either a single string fetch or a sequence of files, on top of
 * a download mode object that does the actual transfer. InitComponent must run first to create the
 * mode. The mode's progress and completion callbacks are routed into this class. Here repeated
 * progress percentages are filtered out and a file list is walked one entry at a time. File
 * changes, completed counts, progress and final completion are then reported to the caller's
 * registered actions. The _isWorking flag refuses overlapping requests. Most setup or input
 * problems show a localized message box and exit the application when it returns OK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELComponents.ELBEVELDownloadModes;
using DraroVia.ELBEVELUtilities;

namespace DraroVia.ELBEVELComponents
{
    internal class CTESDownloadComponent
    {
        /// <summary>
        /// Must be called before any Start method. Any mode other than WebClient leaves no mode
        /// object, so later downloads show an error message instead of starting.
        /// </summary>
        public void InitComponent(ELBEVELDownloadModes.ETESDownloadMode downloadMode)
        {
            SetDownloadMode(downloadMode);
        }

        public void ClearComponent()
        {
            ClearDownloadMode();
        }


        /// <summary>
        /// Drops the mode object so that a later InitComponent builds a fresh one; with no mode set
        /// it does nothing.
        /// </summary>
        private void ClearDownloadMode()
        {
            if (this._downloadModeBase != null)
            {
                this._downloadModeBase.ClearDownloadMode();
                this._downloadModeBase = null;
            }
        }

        private void SetDownloadMode(ELBEVELDownloadModes.ETESDownloadMode downloadMode)
        {
            // Asking again for the active mode keeps the existing object and its wired callbacks
            // instead of rebuilding them.
            if (downloadMode == this._downloadModeType && this._downloadModeBase != null)
                return;

            // The old mode is cleared before it is replaced, so its worker thread is stopped
            // before a new mode takes over.
            if (this._downloadModeBase != null)
            {
                this._downloadModeBase.ClearDownloadMode();
                this._downloadModeBase = null;
            }

            this._downloadModeType = downloadMode;
            if (this._downloadModeType == ELBEVELDownloadModes.ETESDownloadMode.WebClient)
                this._downloadModeBase = new ELBEVELDownloadModes.CTESDownloadModeWebClient();

            // Callbacks are wired right after creation so that every transfer's progress and
            // completion pass through OnEvent_DownloadProgressChanged and
            // OnEvent_DownloadCompleted.
            if (this._downloadModeBase != null)
            {
                this._downloadModeBase.InitDownloadMode();
                this._downloadModeBase.SetNotifyAction_DownloadProgress(OnEvent_DownloadProgressChanged);
                this._downloadModeBase.SetNotifyAction_DownloadComplete(OnEvent_DownloadCompleted);
            }
        }

        public void SetNotifyAction_DownloadFileChanged(Action<string> downloadFileChangedNotify)
        {
            this._downloadFileChangedNotifyAction = downloadFileChangedNotify;
        }

        public void SetNotifyAction_DownloadCompleteCountChanged(
            Action<int, int> downloadCompleteCountChangedNotifyAction)
        {
            this._downloadCompleteCountChangedNotifyAction = downloadCompleteCountChangedNotifyAction;
        }

        public void SetNotifyAction_DownloadProgress(Action<FTESDownloadProgressData> downloadProgressNotifyAction)
        {
            this._downloadProgressNotifyAction = downloadProgressNotifyAction;
        }

        public void SetNotifyAction_DownloadComplete(Action<FTESDownloadCompleteData> downloadCompleteNotifyAction)
        {
            this._downloadCompleteNotifyAction = downloadCompleteNotifyAction;
        }

        /// <summary>
        /// Checks run in order: the mode exists, no job is active, and the address is absolute and
        /// well formed. Each failure shows a localized message and leaves the state untouched.
        /// </summary>
        public void StartDownloadString(FTESDownloadStringInfo downloadStringAttribute)
        {
            if (this._downloadModeBase == null)
            {
                var downloadModeBaseNotValidMessage = CTESLocalizationManager.Instance.GetGlobalString(10000);
                if (DialogResult.OK == MessageBox.Show(downloadModeBaseNotValidMessage))
                    Application.Exit();

                return;
            }

            if (this._isWorking)
            {
                var downloadNowWorkingMessage = CTESLocalizationManager.Instance.GetGlobalString(10001);
                if (DialogResult.OK == MessageBox.Show(downloadNowWorkingMessage))
                    Application.Exit();

                return;
            }

            if (!Uri.IsWellFormedUriString(downloadStringAttribute._downloadStringAddress, UriKind.Absolute))
            {
                var httpRequestMessage = CTESLocalizationManager.Instance.GetGlobalString(10002);
                if (DialogResult.OK == MessageBox.Show(httpRequestMessage))
                    Application.Exit();

                return;
            }

            var uri = new Uri(downloadStringAttribute._downloadStringAddress, UriKind.Absolute);

            // Marking the job as non-group makes the completion handler end it after this one
            // transfer instead of advancing through a file list.
            this._isWorking = true;
            this._isGroupDownload = false;
            this._currentProgressPercentage = 0;

            this._downloadModeBase.DownloadStringAsync(uri);
        }

        /// <summary>
        /// Unlike StartDownloadString, the mode and address checks happen per file in
        /// StartDownloadFileAsync, after the working flag is already set. The list must hold at
        /// least one entry, since First() throws on an empty list.
        /// </summary>
        public void StartDownloadFile(List<FTESDownloadAttribute> downloadAttributes)
        {
            if (this._isWorking)
            {
                var downloadNowWorkingMessage = CTESLocalizationManager.Instance.GetGlobalString(10001);
                if (DialogResult.OK == MessageBox.Show(downloadNowWorkingMessage))
                    Application.Exit();

                return;
            }

            this._isWorking = true;

            // Only lists of two or more count as a group; a single file finishes like a string
            // fetch and raises no count-changed notification.
            if (downloadAttributes.Count > 1)
                this._isGroupDownload = true;
            else
                this._isGroupDownload = false;

            this._currentProgressPercentage = 0;
            this._currentDownloadIndex = 0;
            this._maximumDownloadIndex = downloadAttributes.Count;
            // The list is stored by reference and read by index as each file completes.
            this._downloadFileAttributes = downloadAttributes;

            StartDownloadFileAsync(downloadAttributes.First());
        }

        /// <summary>
        /// Runs once per file; the caller's file-changed action receives the file-name part of the
        /// install path before that file's transfer starts.
        /// </summary>
        private void StartDownloadFileAsync(FTESDownloadAttribute downloadAttribute)
        {
            if (this._downloadModeBase == null)
            {
                var downloadModeBaseNotValidMessage = CTESLocalizationManager.Instance.GetGlobalString(10000);
                if (DialogResult.OK == MessageBox.Show(downloadModeBaseNotValidMessage))
                    Application.Exit();

                return;
            }

            if (!Uri.IsWellFormedUriString(downloadAttribute._downloadURL, UriKind.Absolute))
            {
                var httpRequestMessage = CTESLocalizationManager.Instance.GetGlobalString(10002);
                if (DialogResult.OK == MessageBox.Show(httpRequestMessage))
                    Application.Exit();

                return;
            }

            this._downloadFileChangedNotifyAction?.SafeInvoke(Path.GetFileName(downloadAttribute._installURL));
            this._downloadModeBase.DownloadFileAsync(downloadAttribute);
        }

        /// <summary>
        /// Two-stage check: an ICMP ping must succeed, then a TCP connection to the port must
        /// complete within 5000 ms. Either failure shows a localized message and returns false, and
        /// the socket is closed in every case.
        /// </summary>
        protected bool CheckingForNetworkReachability(string ipAddress, int portNumber)
        {
            var pingSender = new System.Net.NetworkInformation.Ping();
            var replyStatus = pingSender.Send(ipAddress);
            if (replyStatus.Status != System.Net.NetworkInformation.IPStatus.Success)
            {
                var message = $"{CTESLocalizationManager.Instance.GetGlobalString(10003)}\nErrorCode : {replyStatus.Status.ToString()}";
                if (DialogResult.OK == MessageBox.Show(message))
                    Application.Exit();
                return false;
            }

            Socket client = null;
            try
            {
                client = new Socket(
                    AddressFamily.InterNetwork,
                    SocketType.Stream,
                    ProtocolType.Tcp);

                client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, false);

                // True only if the connect finishes inside the timeout and the socket then reports
                // connected; a connect that is still pending counts as failure.
                var result = client.BeginConnect(ipAddress, portNumber, null, null).AsyncWaitHandle.WaitOne(5000) && client.Connected;
                if (!result)
                {
                    var noInternetConnectionMessage = CTESLocalizationManager.Instance.GetGlobalString(10003);
                    if (DialogResult.OK == MessageBox.Show(noInternetConnectionMessage))
                        Application.Exit();
                }

                return result;
            }
            finally
            {
                client?.Close();
            }
        }

        /// <summary>
        /// Forwards progress only when the percentage differs from the last one seen. Because the
        /// stored value is reset to 0 at each start, an initial report of 0 percent is never
        /// forwarded.
        /// </summary>
        private void OnEvent_DownloadProgressChanged(FTESDownloadProgressData downloadProgressData)
        {
            if (this._currentProgressPercentage == downloadProgressData._progressPercentage)
                return;

            this._currentProgressPercentage = downloadProgressData._progressPercentage;
            this._downloadProgressNotifyAction?.SafeInvoke(downloadProgressData);
        }

        /// <summary>
        /// Success means an error message equal to the empty string. Any other text, including
        /// null, ends the whole job at once: the working flag is cleared and the completion data is
        /// forwarded.
        /// </summary>
        private void OnEvent_DownloadCompleted(FTESDownloadCompleteData downloadCompleteData)
        {
            if (string.Empty == downloadCompleteData._errorMessage)
            {
                this._currentProgressPercentage = 0;

                if (_isGroupDownload)
                {
                    // Example with three files: the first success reports (1,3) and starts file
                    // two, the next reports (2,3) and starts file three, and the last reports
                    // (3,3), clears the working flag and raises completion.
                    ++this._currentDownloadIndex;
                    this._downloadCompleteCountChangedNotifyAction?.SafeInvoke(_currentDownloadIndex, _maximumDownloadIndex);
                    if (this._currentDownloadIndex >= this._maximumDownloadIndex)
                    {
                        this._isWorking = false;
                        this._downloadCompleteNotifyAction?.SafeInvoke(downloadCompleteData);
                    }
                    else
                    {
                        StartDownloadFileAsync(this._downloadFileAttributes[this._currentDownloadIndex]);
                    }
                }
                else
                {
                    this._isWorking = false;
                    this._downloadCompleteNotifyAction?.SafeInvoke(downloadCompleteData);
                }
            }
            else
            {
                this._isWorking = false;
                this._downloadCompleteNotifyAction?.SafeInvoke(downloadCompleteData);
            }
        }

        /// <summary>
        /// Set by a Start call and cleared only in the completion handler; while it is set, new
        /// Start calls are refused.
        /// </summary>
        protected bool _isWorking = false;
        private bool _isGroupDownload;
        private int _currentDownloadIndex;
        private int _maximumDownloadIndex;
        private int _currentProgressPercentage;

        private List<FTESDownloadAttribute> _downloadFileAttributes = new List<FTESDownloadAttribute>();
        private ELBEVELDownloadModes.ETESDownloadMode _downloadModeType;
        private ELBEVELDownloadModes.CTESDownloadModeBase _downloadModeBase;

        private Action<string> _downloadFileChangedNotifyAction;
        private Action<int, int> _downloadCompleteCountChangedNotifyAction;
        private Action<FTESDownloadProgressData> _downloadProgressNotifyAction;
        private Action<FTESDownloadCompleteData> _downloadCompleteNotifyAction;
    }
}
