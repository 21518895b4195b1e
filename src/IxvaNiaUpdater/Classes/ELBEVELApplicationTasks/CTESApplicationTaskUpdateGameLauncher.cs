/*
 * Runs the updater step that downloads the launcher files flagged as out of date, then hands
 * control back to the launcher check. BeginTask clears the main form, builds one download
 * attribute per flagged file by pairing its CDN address with its install path, and passes the list
 * to the network manager. The completion callback either shows the error and offers to exit, or
 * marks the check as done once and switches the task manager to CheckingGameLauncher, so a fresh
 * check follows each successful update.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IxvaNiaUpdater.Classes.ELBEVELConfiguration;
using IxvaNiaUpdater.Classes.IxvaNia;
using IxvaNiaUpdater.Classes.ELBEVELNetwork;
using DraroVia;
using DraroVia.ELBEVELComponents;
using DraroVia.ELBEVELComponents.ELBEVELDownloadModes;
using DraroVia.ELBEVELUtilities;
using DraroVia.ELBEVELWindowsForm;

namespace IxvaNiaUpdater.Classes.ELBEVELApplicationTasks
{
    internal class CTESApplicationTaskUpdateGameLauncher : CTESApplicationTaskBase
    {
        /// <summary>
        /// Resets the main form before setting its progress context, then chains building the list
        /// into starting the download through a callback.
        /// </summary>
        public override void BeginTask()
        {
            CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().ResetAll();
            CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressMainContext(5000);

            StartConfigureUpdateFileList(downloadAttributes =>
            {
                StartUpdatingOfConfiguredUpdateFileList(downloadAttributes);
            });
        }

        public override void EndTask()
        {
        }

        /// <summary>
        /// Builds the download list from the manager's flagged file infos, using only _filePath
        /// from each one; an empty set still reaches onFinishAction as an empty list.
        /// </summary>
        private void StartConfigureUpdateFileList(Action<List<FTESDownloadAttribute>> onFinishAction)
        {
            var downloadAttributes = new List<FTESDownloadAttribute>();
            var shouldUpdateGameLauncherFileInfos = CTESGenericSingleton<CIxvaNiaManager>.Instance.GetShouldUpdateGameLauncherFileInfos();

            foreach (var gameLauncherFileInfo in shouldUpdateGameLauncherFileInfos)
            {
                var launcherFilePath = gameLauncherFileInfo._filePath;
                // The same relative path feeds both combinations, so each file's source and
                // destination stay paired.
                var downloadAttribute = new FTESDownloadAttribute
                {
                    _downloadURL = CTESGenericSingleton<CTESConfigurationManager>.Instance.CombineGameLauncherFileNameFromCDNAddress(launcherFilePath),
                    _installURL = CTESGenericSingleton<CTESConfigurationManager>.Instance.CombineGameLauncherFileNameFromGameAppInstallPath(launcherFilePath)
                };

                downloadAttributes.Add(downloadAttribute);
            }

            // The callback gets the list only after the loop ends, so the download sees the whole
            // set at once.
            ELBEVELUtils.SafeInvoke(onFinishAction, downloadAttributes);
        }

        /// <summary>
        /// Copies the given attributes into a new list held by the download info, so later changes
        /// to the caller's list do not reach this request.
        /// </summary>
        private void StartUpdatingOfConfiguredUpdateFileList(List<FTESDownloadAttribute> downloadInfos)
        {
            var downloadFileInfo = new FTESDownloadFileInfo
            {
                _downloadAttributes = new List<FTESDownloadAttribute>(),
                _downloadCompleteAction = downloadCompleteData =>
                {
                    // Any message other than string.Empty, null included, counts as failure; the
                    // return keeps a failed update from reaching the task change whether or not
                    // the application exits.
                    if (string.Empty != downloadCompleteData._errorMessage)
                    {
                        // Application.Exit runs only when the message box closes with OK.
                        if (DialogResult.OK == MessageBox.Show(downloadCompleteData._errorMessage))
                        {
                            Application.Exit();
                        }

                        return;
                    }

                    // Set before the task change, so the flag is already true when
                    // CheckingGameLauncher begins.
                    CTESGenericSingleton<CIxvaNiaManager>.Instance.IsAlreadyCheckedOnce = true;
                    CTESGenericSingleton<CTESApplicationTaskManager>.Instance.ChangeTask(ETESApplicationTaskType.CheckingGameLauncher);
                }
            };

            downloadFileInfo._downloadAttributes.AddRange(downloadInfos);

            // The outcome comes back only through _downloadCompleteAction above.
            CTESGenericSingleton<CTESNetworkManager>.Instance.StartDownloadFile(downloadFileInfo);
        }
    }
}
