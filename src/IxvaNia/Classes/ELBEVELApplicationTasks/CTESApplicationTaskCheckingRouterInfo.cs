/*
 * Runs the launcher's first checks in a fixed order. It reads the remote notification JSON and
 * stops if the service is in maintenance, then reads and parses the router info and copies its CDN
 * address into the configuration, then looks for an AlreadyGameLauncherUpdated command. With that
 * command present, the main form is shown and the CheckingGameClientManifest task begins; without
 * it, the CheckingGameLauncherUpdater task begins. Each step calls the next only from its success
 * path. A failed download, unparseable JSON or invalid router info ends the chain after a message
 * box, exiting the application when the box returns OK.
 */
using Newtonsoft.Json.Linq;
using IxvaNia.Classes.ELBEVELConfiguration;
using IxvaNia.Classes.IxvaNiaUpdater;
using IxvaNia.Classes.ELBEVELNetwork;
using IxvaNia.Classes.ELBEVELWindowsForm;
using DraroVia;
using DraroVia.ELBEVELComponents;
using DraroVia.ELBEVELUtilities;
using DraroVia.ELBEVELWindowsForm;
using ELBEVELLocalization = DraroVia.ELBEVELLocalization;

namespace IxvaNia.Classes.ELBEVELApplicationTasks
{
    internal class CTESApplicationTaskCheckingRouterInfo
        :
        CTESApplicationTaskBase
    {
        // 기본 Override Method
        public override void BeginTask()
        {
            // The nesting enforces the order: router info is requested only after the maintenance
            // check passes, and the command check runs only after the CDN address has been stored.
            StartCheckingRemoteState(() =>
            {
                StartCheckingRemoteRouterInfo(() =>
                {
                    StartCheckingAlreadyGameLauncherUpdated(isAlreadyGameLauncherUpdated =>
                    {
                        if(isAlreadyGameLauncherUpdated)
                        {
                            StartGameLauncher();
                        }
                        else
                        {
                            StartGameLauncherUpdater();
                        }
                    });
                });
            });
        }

        public override void EndTask()
        {

        }

        /// <summary>
        /// Downloads the notification string and requires a JSON object with an IsMaintenance
        /// field. The value is cast to bool: true stops here with the RemoteIsInMaintenance text,
        /// and false continues to onNextAction.
        /// </summary>
        private void StartCheckingRemoteState(System.Action onNextAction)
        {
            FTESDownloadStringInfo downloadRemoteStateInfo = new FTESDownloadStringInfo();
            downloadRemoteStateInfo._downloadStringAddress = CTESGenericSingleton<CTESConfigurationManager>.Instance.GetRemoteNotificationAddress();
            downloadRemoteStateInfo._downloadCompleteAction = new System.Action<FTESDownloadCompleteData>(downloadCompleteData =>
            {
                if (string.Empty == downloadCompleteData._errorMessage)
                {
                    // A null result from TryParseJson is treated as unparseable text. The messages
                    // in this check and in the missing-field check are fixed English strings, not
                    // localized ones.
                    JObject jresult = ELBEVELUtils.TryParseJson(downloadCompleteData._downloadString);
                    if (null == jresult)
                    {
                        string errorMessage = "Invalid JsonObject";
                        if (System.Windows.Forms.DialogResult.OK == System.Windows.Forms.MessageBox.Show(errorMessage))
                        {
                            System.Windows.Forms.Application.Exit();
                            return;
                        }
                        return;
                    }

                    JToken serviceOfMaintenance = null;
                    string fieldIsMaintenance = "IsMaintenance";
                    if (false == jresult.TryGetValue(fieldIsMaintenance, out serviceOfMaintenance))
                    {
                        string errorMessage = "Not Exist Field : " + fieldIsMaintenance;
                        if (System.Windows.Forms.DialogResult.OK == System.Windows.Forms.MessageBox.Show(errorMessage))
                        {
                            System.Windows.Forms.Application.Exit();
                            return;
                        }
                        return;
                    }

                    if ((bool)serviceOfMaintenance)
                    {
                        string errorMessage = CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString((int)EIxvaNiaGlobalStringIndex.RemoteIsInMaintenance);
                        if (System.Windows.Forms.DialogResult.OK == System.Windows.Forms.MessageBox.Show(errorMessage))
                        {
                            System.Windows.Forms.Application.Exit();
                            return;
                        }
                        return;
                    }

                    ELBEVELUtils.SafeInvoke(onNextAction);
                }
                else if (System.Windows.Forms.DialogResult.OK == System.Windows.Forms.MessageBox.Show(downloadCompleteData._errorMessage))
                {
                    System.Windows.Forms.Application.Exit();
                    return;
                }
            });

            CTESGenericSingleton<CTESNetworkManager>.Instance.StartDownloadString(downloadRemoteStateInfo);
        }

        /// <summary>
        /// The network manager parses the router info. On success its CDN address is copied into
        /// the configuration manager, so both hold the same address. When ParseRemoteRouterInfo
        /// returns false, the chain stops after the InvalidGameLauncherRouterInfo message.
        /// </summary>
        private void StartCheckingRemoteRouterInfo(System.Action onNextAction)
        {
            FTESDownloadStringInfo downloadRouterInfo = new FTESDownloadStringInfo();
            downloadRouterInfo._downloadStringAddress = CTESGenericSingleton<CTESConfigurationManager>.Instance.GetRemoteRouterAddress();
            downloadRouterInfo._downloadCompleteAction = new System.Action<FTESDownloadCompleteData>(downloadCompleteData =>
            {
                if (string.Empty == downloadCompleteData._errorMessage)
                {
                    if (CTESGenericSingleton<CTESNetworkManager>.Instance.ParseRemoteRouterInfo(downloadCompleteData._downloadString))
                    {
                        CTESGenericSingleton<CTESConfigurationManager>.Instance.SetCDNAddress(CTESGenericSingleton<CTESNetworkManager>.Instance.GetRemoteCDNAddress());
                        ELBEVELUtils.SafeInvoke(onNextAction);
                    }
                    else
                    {
                        string errorMessage = CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString((int)EIxvaNiaGlobalStringIndex.InvalidGameLauncherRouterInfo);
                        if (System.Windows.Forms.DialogResult.OK == System.Windows.Forms.MessageBox.Show(errorMessage))
                        {
                            System.Windows.Forms.Application.Exit();
                            return;
                        }
                    }
                }
                else if (System.Windows.Forms.DialogResult.OK == System.Windows.Forms.MessageBox.Show(downloadCompleteData._errorMessage))
                {
                    System.Windows.Forms.Application.Exit();
                    return;
                }
            });

            CTESGenericSingleton<CTESNetworkManager>.Instance.StartDownloadString(downloadRouterInfo);
        }

        /// <summary>
        /// The decision comes from the command manager alone: the launcher counts as already
        /// updated exactly when the AlreadyGameLauncherUpdated command is present. nextAction runs
        /// synchronously on the same thread.
        /// </summary>
        private void StartCheckingAlreadyGameLauncherUpdated(System.Action<bool> nextAction)
        {
            bool isAlreadyGameLauncherUpdated = CTESGenericSingleton<CTESCommandManager>.Instance.HasCommand("AlreadyGameLauncherUpdated");

            ELBEVELUtils.SafeInvoke(nextAction, isAlreadyGameLauncherUpdated);
        }

        /// <summary>
        /// The main form is shown and this process brought to the front before the manifest task
        /// starts, because that task writes progress text to the form.
        /// </summary>
        private void StartGameLauncher()
        {
            CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().ShowForm();
            CTESUtilProcess.FocusProcess(System.Diagnostics.Process.GetCurrentProcess());
            CTESGenericSingleton<CTESApplicationTaskManager>.Instance.ChangeTask(ETESApplicationTaskType.CheckingGameClientManifest);
        }

        private void StartGameLauncherUpdater()
        {
            // IsAlreadyCheckedOnce is cleared so the updater check treats this as its first pass.
            // If it finds files to update, it moves on to UpdateGameLauncherUpdater instead of
            // exiting with NeedMoreUpdateAtGameLauncherUpdater.
            CTESGenericSingleton<CIxvaNiaUpdaterManager>.Instance.IsAlreadyCheckedOnce = false;
            CTESGenericSingleton<CTESApplicationTaskManager>.Instance.ChangeTask(ETESApplicationTaskType.CheckingGameLauncherUpdater);
        }
    }
}
