/*
 * Checks whether the installed game launcher updater files match the latest updater manifest. It
 * then either queues an update or runs the installed updater and closes this process. BeginTask
 * chains three stages through callbacks: download and parse the manifest, hash every listed file
 * concurrently, and act on the list of missing or differing files. The manifest stage finishes in
 * the network manager's completion callback, and the hashing stage finishes on a thread-pool
 * thread, so the final decision runs from those contexts rather than from BeginTask. Every failure
 * shows a message box and exits the application when it returns OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvaNia.Classes.ELBEVELConfiguration;
using IxvaNia.Classes.IxvaNiaUpdater;
using IxvaNia.Classes.ELBEVELNetwork;
using IxvaNia.Classes.ELBEVELWindowsForm;
using DraroVia;
using DraroVia.ELBEVELComponents;
using DraroVia.ELBEVELUtilities;
using ELBEVELLocalization = DraroVia.ELBEVELLocalization;

namespace IxvaNia.Classes.ELBEVELApplicationTasks
{
    internal class CTESApplicationTaskCheckingGameLauncherUpdater : CTESApplicationTaskBase
    {
        public override void BeginTask()
        {
            StartCheckingGameLauncherUpdaterManifest(() =>
            {
                StartCheckingGameLauncherUpdater(updateGameLauncherUpdaterFileInfos =>
                {
                    // A non-empty list means at least one updater file is missing or has a SHA-256
                    // hash different from the manifest's.
                    if (0 < updateGameLauncherUpdaterFileInfos.Count)
                    {
                        // 이미 업데이트 확인한 상태라면 해당 버전으로 실행이 불가능할 : SafeExit
                        if (CTESGenericSingleton<CIxvaNiaUpdaterManager>.Instance.IsAlreadyCheckedOnce)
                        {
                            string errorMessage = CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString((int)EIxvaNiaGlobalStringIndex.NeedMoreUpdateAtGameLauncherUpdater);
                            // On this path the application exits after the message and no update
                            // task is started again. A second mismatch therefore cannot send the
                            // flow back into UpdateGameLauncherUpdater.
                            if (System.Windows.Forms.DialogResult.OK == System.Windows.Forms.MessageBox.Show(errorMessage))
                            {
                                System.Windows.Forms.Application.Exit();
                                return;
                            }
                            return;
                        }

                        // 변경해야할 게임 업데이터 FileInfo 세팅 : 다음 단계에서 업데이트 시킴.
                        CTESGenericSingleton<CIxvaNiaUpdaterManager>.Instance.SetShouldUpdateGameLauncherUpdaterFileInfos(updateGameLauncherUpdaterFileInfos);
                        CTESGenericSingleton<CTESApplicationTaskManager>.Instance.ChangeTask(ETESApplicationTaskType.UpdateGameLauncherUpdater);
                    }
                    else
                    {
                        // 현재 GameLauncherUpdater를 실행
                        ExecuteGameLauncherUpdater();
                    }
                });
            });
        }

        public override void EndTask()
        {

        }

        /// <summary>
        /// Downloads the updater manifest and calls nextAction only when the download has no error
        /// and ParseGameLauncherUpdaterManifest returns true for the installed copy. A parse
        /// failure shows the InvalidGameLauncherUpdaterManifest text, and the chain stops there.
        /// </summary>
        private void StartCheckingGameLauncherUpdaterManifest(System.Action nextAction)
        {
            FTESDownloadFileInfo downloadManifestInfo = new FTESDownloadFileInfo();
            downloadManifestInfo._downloadAttributes = new List<FTESDownloadAttribute>();

            FTESDownloadAttribute downloadAttribute = new FTESDownloadAttribute();
            downloadAttribute._downloadURL = CTESGenericSingleton<ELBEVELConfiguration.CTESConfigurationManager>.Instance.GetLatestGameLauncherUpdaterManifestDownloadURL();
            downloadAttribute._installURL = CTESGenericSingleton<ELBEVELConfiguration.CTESConfigurationManager>.Instance.GetLatestGameLauncherUpdaterManifestInstallURL();

            downloadManifestInfo._downloadAttributes.Add(downloadAttribute);
            downloadManifestInfo._downloadCompleteAction = new System.Action<FTESDownloadCompleteData>(downloadCompleteData =>
            {
                if (string.Empty == downloadCompleteData._errorMessage)
                {
                    if (CTESGenericSingleton<CIxvaNiaUpdaterManager>.Instance.ParseGameLauncherUpdaterManifest(downloadAttribute._installURL))
                    {
                        ELBEVELUtils.SafeInvoke(nextAction);
                    }
                    else
                    {
                        string errorMessage = CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString((int)EIxvaNiaGlobalStringIndex.InvalidGameLauncherUpdaterManifest);
                        if (System.Windows.Forms.DialogResult.OK == System.Windows.Forms.MessageBox.Show(errorMessage))
                        {
                            System.Windows.Forms.Application.Exit();
                            return;
                        }
                        return;
                    }
                }
                else if (System.Windows.Forms.DialogResult.OK == System.Windows.Forms.MessageBox.Show(downloadCompleteData._errorMessage))
                {
                    System.Windows.Forms.Application.Exit();
                    return;
                }
            });

            CTESGenericSingleton<CTESNetworkManager>.Instance.StartDownloadFile(downloadManifestInfo);
        }

        /// <summary>
        /// Moves the hashing off the calling thread with Task.Run.
        /// DoCheckingGameLauncherUpdaterAsync is async void, so this returns before any file is
        /// checked. nextAction is later invoked from a thread-pool thread, not the UI thread.
        /// </summary>
        private void StartCheckingGameLauncherUpdater(System.Action<List<FIxvaNiaUpdaterFileInfo>> nextAction)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                DoCheckingGameLauncherUpdaterAsync(nextAction);
            });
        }

        /// <summary>
        /// Builds one integrity task per manifest entry, then drains them with Task.WhenAny so
        /// results are handled in completion order; the dictionary maps each task back to its
        /// entry. For example, with three entries where entry 1 is missing and entry 2 has a wrong
        /// hash, the result holds entries 1 and 2 in whichever order their tasks finished. An empty
        /// manifest gives an empty list, which goes straight to nextAction.
        /// </summary>
        private async void DoCheckingGameLauncherUpdaterAsync(System.Action<List<FIxvaNiaUpdaterFileInfo>> nextAction)
        {
            List<FIxvaNiaUpdaterFileInfo> latestGameLauncherUpdaterFileInfos = CTESGenericSingleton<CIxvaNiaUpdaterManager>.Instance.GetLatestGameLauncherUpdaterFileInfos();
            List<FIxvaNiaUpdaterFileInfo> updateGameLauncherUpdaterFileInfos = new List<FIxvaNiaUpdaterFileInfo>();
            Dictionary<System.Threading.Tasks.Task<ETESFileIntegrityState>, FTESIntegrityCheckFileInfo> dicAllTasks = new Dictionary<System.Threading.Tasks.Task<ETESFileIntegrityState>, FTESIntegrityCheckFileInfo>();
            for (int ii = 0; ii < latestGameLauncherUpdaterFileInfos.Count; ++ii)
            {
                FTESIntegrityCheckFileInfo integrityCheckFileInfo = new FTESIntegrityCheckFileInfo();
                integrityCheckFileInfo._index = ii;
                // Each manifest path is turned into a local file name by the configuration
                // manager. _index keeps the entry's position, so the original manifest entry, not
                // the integrity info, is what goes into the result list.
                integrityCheckFileInfo._filename = CTESGenericSingleton<ELBEVELConfiguration.CTESConfigurationManager>.Instance.CombineGameLauncherUpdaterFileNameFromGameAppInstallPath(latestGameLauncherUpdaterFileInfos[ii]._filePath);
                integrityCheckFileInfo._hash = latestGameLauncherUpdaterFileInfos[ii]._fileHash;

                var task = CheckingIntegrityForGameLauncherUpdaterFileAsync(integrityCheckFileInfo);
                dicAllTasks.Add(task, integrityCheckFileInfo);
            }

            List<System.Threading.Tasks.Task<ETESFileIntegrityState>> allTasks = dicAllTasks.Keys.ToList();
            while (allTasks.Any())
            {
                System.Threading.Tasks.Task<ETESFileIntegrityState> finishedTask = await System.Threading.Tasks.Task.WhenAny(allTasks);
                if (!dicAllTasks.ContainsKey(finishedTask))
                {
                    allTasks.Remove(finishedTask);
                    continue;
                }

                int index = dicAllTasks[finishedTask]._index;
                // Awaiting a task that WhenAny already returned does not wait again; it only
                // yields its ETESFileIntegrityState.
                ETESFileIntegrityState result = await finishedTask;
                // Only NotExists and CheckSumError add the entry. Integrity and any other state
                // leave it out.
                switch (result)
                {
                    case ETESFileIntegrityState.NotExists:
                    case ETESFileIntegrityState.CheckSumError:
                        {
                            updateGameLauncherUpdaterFileInfos.Add(latestGameLauncherUpdaterFileInfos[index]);
                        }
                        break;
                }
                // Removing the handled task shrinks the list, so the loop ends once every task has
                // been seen.
                allTasks.Remove(finishedTask);
            }

            ELBEVELUtils.SafeInvoke(nextAction, updateGameLauncherUpdaterFileInfos);
        }

        /// <summary>
        /// Returns NotExists for a missing file, CheckSumError when the SHA-256 text differs from
        /// the manifest hash under CompareTo, and Integrity otherwise.
        /// </summary>
        private async System.Threading.Tasks.Task<ETESFileIntegrityState> CheckingIntegrityForGameLauncherUpdaterFileAsync(FTESIntegrityCheckFileInfo integrityCheckFileInfo)
        {
            // The one-millisecond delay makes the method yield at once. The caller's loop
            // therefore starts every task before any file is read, and the existence check and
            // hashing continue on thread-pool threads, so files are hashed concurrently.
            await System.Threading.Tasks.Task.Delay(1);

            if (System.IO.File.Exists(integrityCheckFileInfo._filename) == false)
            {
                return ETESFileIntegrityState.NotExists;
            }

            string hash = ELBEVELUtilCryptography.ComputeHashByFilename(integrityCheckFileInfo._filename, ETESCryptographyType.SHA256);
            // String.CompareTo is a culture-sensitive comparison that takes letter case into
            // account, so hash text that differs only in case counts as a mismatch.
            if (0 != hash.CompareTo(integrityCheckFileInfo._hash))
            {
                return ETESFileIntegrityState.CheckSumError;
            }

            return ETESFileIntegrityState.Integrity;
        }

        /// <summary>
        /// Launches the installed updater with the network manager's CDN address and an
        /// -OnRunningAtGameLauncher flag, then exits this process when SafeExecuteProcess reports
        /// success. On failure it shows the FailedOfExecutedGameLauncherUpdater text and exits once
        /// the box is closed with OK.
        /// </summary>
        private void ExecuteGameLauncherUpdater()
        {
            string gameLauncherUpdaterInstalledFileName = CTESGenericSingleton<ELBEVELConfiguration.CTESConfigurationManager>.Instance.GetGameLauncherUpdaterInstalledFileName();

            System.Text.StringBuilder launcherUpdaterCommandBuilder = new System.Text.StringBuilder();
            // The address is wrapped in single quotes inside the -CDN argument, for example
            // -CDN='<address>'.
            ELBEVELUtils.AppendEndBlank(launcherUpdaterCommandBuilder, "-CDN='" + CTESGenericSingleton<CTESNetworkManager>.Instance.GetRemoteCDNAddress() + "'");
            ELBEVELUtils.AppendFinish(launcherUpdaterCommandBuilder, "-OnRunningAtGameLauncher");

            if (CTESUtilProcess.SafeExecuteProcess(gameLauncherUpdaterInstalledFileName, launcherUpdaterCommandBuilder))
            {
                System.Windows.Forms.Application.Exit();
            }
            else
            {
                string errorMessage = CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString((int)EIxvaNiaGlobalStringIndex.FailedOfExecutedGameLauncherUpdater);
                if (System.Windows.Forms.DialogResult.OK == System.Windows.Forms.MessageBox.Show(errorMessage))
                {
                    System.Windows.Forms.Application.Exit();
                }
            }
        }
    }
}
