/*
 * Keeps the remote cdn, auth and login addresses as a singleton, starts string or file downloads
 * through one download component, and relays that component's notifications to the main form.
 * InitializeManager binds the file-name, progress and completion notifications to the private
 * handlers here, and FinalizeManager clears the component. Each start call first stores the
 * caller's completion callback in one shared field and then hands the work to the component. The
 * completion handler later invokes whatever callback that field holds at that moment.
 */
using System;
using System.Collections.Generic;

using IxvaNiaUpdater.Classes.ELBEVELApplicationTasks;

using DraroVia;
using DraroVia.ELBEVELComponents;
using DraroVia.ELBEVELUtilities;
using DraroVia.ELBEVELWindowsForm;

namespace IxvaNiaUpdater.Classes.ELBEVELNetwork
{
    internal class CTESNetworkManager : CTESGenericSingleton<CTESNetworkManager>
    {
        // Member variable
        private FTESRemoteRouterInfo _remoteRouterInfo;
        /// <summary>
        /// Created together with the singleton; its notifications reach this class only after
        /// InitializeManager has bound them.
        /// </summary>
        private CTESDownloadComponent _downloadComponent = new CTESDownloadComponent();
        /// <summary>
        /// There is only one callback slot. Each StartDownloadString or StartDownloadFile call
        /// replaces it, so if requests overlap, the completion of either one invokes the callback
        /// of the request started last.
        /// </summary>
        private Action<FTESDownloadCompleteData> _downloadCompleteAction = null;

        // Public => System
        public void InitializeManager(DraroVia.ELBEVELComponents.ELBEVELDownloadModes.ETESDownloadMode downloadMode)
        {
            if (_downloadComponent != null)
            {
                _downloadComponent.InitComponent(downloadMode);
                // Only three notifications are bound here: file name, progress percentage and
                // completion; there is no completion-count handler.
                _downloadComponent.SetNotifyAction_DownloadFileChanged(OnEvent_DownloadFileChanged);
                _downloadComponent.SetNotifyAction_DownloadProgress(OnEvent_DownloadProgressChanged);
                _downloadComponent.SetNotifyAction_DownloadComplete(OnEvent_DownloadComplete);
            }
        }

        public virtual void FinalizeManager()
        {
            if (_downloadComponent != null)
            {
                _downloadComponent.ClearComponent();
            }
        }

        // Public => Game
        public void SetRemoteRouterInfos(string cdn, string auth, string login)
        {
            _remoteRouterInfo._cdn = cdn;
            _remoteRouterInfo._auth = auth;
            _remoteRouterInfo._login = login;
        }

        public string GetRemoteCDNAddress()
        {
            return _remoteRouterInfo._cdn;
        }

        public string GetRemoteAuthAddress()
        {
            return _remoteRouterInfo._auth;
        }

        public string GetRemoteLoginAddress()
        {
            return _remoteRouterInfo._login;
        }

        public void StartDownloadString(FTESDownloadStringInfo downloadStringAttribute)
        {
            if (_downloadComponent != null)
            {
                _downloadCompleteAction = downloadStringAttribute._downloadCompleteAction;
                _downloadComponent.StartDownloadString(downloadStringAttribute);
            }
        }

        public void StartDownloadFile(FTESDownloadAttribute downloadAttribute, Action<FTESDownloadCompleteData> onDownloadCompleteAction)
        {
            // Wraps the single attribute in a one-element list, so this path stores the callback
            // and starts the download the same way the list overload does.
            FTESDownloadFileInfo downloadFileInfo = new FTESDownloadFileInfo();
            downloadFileInfo._downloadAttributes = new List<FTESDownloadAttribute>();
            downloadFileInfo._downloadAttributes.Add(downloadAttribute);
            downloadFileInfo._downloadCompleteAction = onDownloadCompleteAction;

            StartDownloadFile(downloadFileInfo);
        }

        public void StartDownloadFile(FTESDownloadFileInfo downloadInfo)
        {
            if (_downloadComponent != null)
            {
                _downloadCompleteAction = downloadInfo._downloadCompleteAction;
                _downloadComponent.StartDownloadFile(downloadInfo._downloadAttributes);
            }
        }

        // Event
        private void OnEvent_DownloadFileChanged(string fileName)
        {
            // SetProgressSubContext queues the label change through SafeBeginInvoke, so this
            // handler only passes the name along and never touches the label on the calling
            // thread.
            CTESWFMain wndForm = CTESWindowsFormManager.Instance.GetForm<CTESWFMain>();
            wndForm.SetProgressSubContext(fileName);
        }

        private void OnEvent_DownloadProgressChanged(FTESDownloadProgressData downloadProgressData)
        {
            CTESWFMain wndForm = CTESWindowsFormManager.Instance.GetForm<CTESWFMain>();
            // The percentage reaches the bar unchanged, and the bar's designer range is 0 to 100.
            wndForm.SetProgressBar(downloadProgressData._progressPercentage);
        }

        private void OnEvent_DownloadComplete(FTESDownloadCompleteData downloadCompleteData)
        {
            ELBEVELUtils.SafeInvoke(_downloadCompleteAction, downloadCompleteData);
        }
    }
}
