/*
 * Checks the installed game client against the latest manifest's file list, then picks the next
 * application task from the result. BeginTask first checks that the install directory exists and
 * switches to the install task if it does not. Otherwise it starts the integrity scan on a
 * thread-pool thread and returns without waiting. The scan runs one hash check per manifest entry
 * and collects the entries whose file is missing or whose SHA-256 hash differs. It reports
 * per-file progress to the main form unless IsRunningGameClient is set. The collected list then
 * leads to the update task, to the execute task, or to an error message and exit when
 * IsAlreadyCheckedOnce is set.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Collections.Generic;

using DraroVia;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELUtilities;
using DraroVia.ELBEVELWindowsForm;
using IxvaNia.Classes.ELBEVELGameClientManager;
using IxvaNia.Classes.ELBEVELConfiguration;

namespace IxvaNia.Classes.ELBEVELApplicationTasks
{
    /// <summary>
    /// Keeps no fields, so each run reads its inputs from the game client manager and configuration
    /// singletons.
    /// </summary>
    class CTESApplicationTaskCheckingGameClient : CTESApplicationTaskBase
    {
        public override void BeginTask()
        {
            // The progress panel is reset and labelled only when IsRunningGameClient is false;
            // StartGameClientWithFileVerification sets it to true, so that launch path runs the
            // check without any progress UI.
            if (false == DraroVia.CTESGenericSingleton<CTESGameClientManager>.Instance.IsRunningGameClient)
            {
                DraroVia.CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().ResetAll();
                DraroVia.CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressMainContext((int)ETESApplicationTaskType.CheckingGameClient);
            }

            // The steps form a callback chain: the integrity scan starts only if the install
            // directory exists, and the result callback runs on the scan's thread after BeginTask
            // has returned.
            StartCheckingGameClientInstalled(() => {
                StartCheckingGameClientIntegrity((List<FTESGameClientFileInfo> gameClientUpdateFileInfos) => {
                    // A non-empty list means at least one manifest file is missing or has a
                    // different hash.
                    if (gameClientUpdateFileInfos.Count > 0)
                    {
                        // Files that still need updating while IsAlreadyCheckedOnce is set are
                        // treated as fatal: the localized message is shown and the launcher exits
                        // when the dialog returns OK, so no second update starts.
                        if (DraroVia.CTESGenericSingleton<CTESGameClientManager>.Instance.IsAlreadyCheckedOnce == true)
                        {
                            String stringFilesCheckingEssentialUpdateFail = DraroVia.CTESGenericSingleton<CTESLocalizationManager>.Instance.GetGlobalString((int)ETESLocalization_GlobalIndex.FilesCheckingEssentialUpdateFail);

                            DialogResult messageResult = MessageBox.Show(stringFilesCheckingEssentialUpdateFail);
                            if (messageResult == DialogResult.OK)
                            {
                                Application.Exit();
                            }
                        }
                        else
                        {
                            // Stores the list on the manager before the task switch;
                            // GetShouldUpdateGameClientFileInfos hands back this same list object.
                            DraroVia.CTESGenericSingleton<CTESGameClientManager>.Instance.SetShouldUpdateGameClientFileInfos(gameClientUpdateFileInfos);
                            DraroVia.CTESGenericSingleton<CTESApplicationTaskManager>.Instance.ChangeTask(ETESApplicationTaskType.UpdateGameClient);
                        }
                    }
                    else
                    {
                        // Every file matched the manifest, so control goes straight to the execute
                        // task.
                        DraroVia.CTESGenericSingleton<CTESApplicationTaskManager>.Instance.ChangeTask(ETESApplicationTaskType.ExecuteGameClient);
                    }
                });
            });
        }

        /// <summary>
        /// Marks the check stage done and clears the file-name line, again only when
        /// IsRunningGameClient is false.
        /// </summary>
        public override void EndTask()
        {
            if (false == DraroVia.CTESGenericSingleton<CTESGameClientManager>.Instance.IsRunningGameClient)
            {
                DraroVia.CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressMainContext((int)ETESApplicationTaskType.CheckingGameClientDone);
                DraroVia.CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressSubContext("", false);
            }
        }

        /// <summary>
        /// When the directory is absent, the chain stops here: nextAction is never called and the
        /// install task takes over. An empty path from the configuration manager also counts as
        /// absent.
        /// </summary>
        private void StartCheckingGameClientInstalled(System.Action nextAction)
        {
            if (Directory.Exists(CTESConfigurationManager.Instance.GetGameClientInstallPath()) == false)
            {
                CTESGenericSingleton<CTESApplicationTaskManager>.Instance.ChangeTask(ETESApplicationTaskType.InstallGameClient);
                return;
            }

            ELBEVELUtils.SafeInvoke(nextAction);
        }

        /// <summary>
        /// The task from Task.Run is not kept, so the caller never waits for the scan; the result
        /// arrives only through onNextAction.
        /// </summary>
        private void StartCheckingGameClientIntegrity(Action<List<FTESGameClientFileInfo>> onNextAction)
        {
            Task.Run(() =>
            {
                DoCheckingGameClientIntegrityAsync(onNextAction);
            });
        }

        private async void DoCheckingGameClientIntegrityAsync(Action<List<FTESGameClientFileInfo>> onNextAction)
        {
            // This is the manager's own list object, so ParseGameClientManifest must have filled
            // it first. An empty list creates no checks, skips the loop and passes an empty list
            // on, which leads to the execute task.
            List<FTESGameClientFileInfo> latestGameClientFileInfos = CTESGenericSingleton<CTESGameClientManager>.Instance.GetLatestGameClientFileInfos();
            List<FTESGameClientFileInfo> gameClientUpdateFileInfos = new List<FTESGameClientFileInfo>();

            // Maps each pending check to its entry, so a finished task can be traced back to its
            // manifest index and full file name.
            var dicAllTasks = new Dictionary<Task<ETESFileIntegrityState>, FTESIntegrityCheckFileInfo> { };
            for (int i = 0; i < latestGameClientFileInfos.Count; ++i)
            {
                FTESIntegrityCheckFileInfo integrityCheckFileInfo = new FTESIntegrityCheckFileInfo();
                integrityCheckFileInfo._index = i;
                // Each check uses the full path under the install directory, built from the
                // manifest's relative path.
                integrityCheckFileInfo._filename = CTESConfigurationManager.Instance.CombineGameClientFileNameFromGameAppInstallPath(latestGameClientFileInfos[i]._filePath);
                integrityCheckFileInfo._hash = latestGameClientFileInfos[i]._fileHash;

                // CheckingIntegrityFile yields at its Task.Delay before touching the file, so this
                // loop starts every check without waiting on disk I/O.
                Task<ETESFileIntegrityState> integrityTask = CheckingIntegrityFile(integrityCheckFileInfo);
                dicAllTasks.Add(integrityTask, integrityCheckFileInfo);
            }

            Int32 currentCount = 0;
            Int32 maximumCount = dicAllTasks.Count;

            var allTasks = dicAllTasks.Keys.ToList();
            // Drains the checks in completion order. Each pass removes one finished task, so the
            // body runs once per manifest entry.
            while (allTasks.Any())
            {
                Task<ETESFileIntegrityState> finishedTask = await Task.WhenAny(allTasks);
                // A finished task that is missing from the map is dropped without counting toward
                // progress.
                if (dicAllTasks.ContainsKey(finishedTask) == false)
                {
                    allTasks.Remove(finishedTask);
                    continue;
                }

                Int32 index = dicAllTasks[finishedTask]._index;

                // The task has already completed, so this await returns its state at once and
                // rethrows any exception raised by the check.
                var result = await finishedTask;

                // Missing and hash-mismatched files both go on the update list, while Target and
                // Integrity need nothing. Entries are added in completion order, so the list can
                // differ from the manifest order.
                switch (result)
                {
                    case ETESFileIntegrityState.NotExists:
                        {
                            gameClientUpdateFileInfos.Add(latestGameClientFileInfos[index]);
                        }
                        break;

                    case ETESFileIntegrityState.CheckSumError:
                        {
                            gameClientUpdateFileInfos.Add(latestGameClientFileInfos[index]);
                        }
                        break;

                    case ETESFileIntegrityState.Target:
                        {
                            /* do nothing */
                        }
                        break;

                    case ETESFileIntegrityState.Integrity:
                        {
                            /* do nothing */
                        }
                        break;
                }

                if (CTESGenericSingleton<CTESGameClientManager>.Instance.IsRunningGameClient == false)
                {
                    // Gives the share of checks finished, including this one. With 3 files, the
                    // first result (currentCount 0) gives 1/3 * 100 = 33.33, truncated to 33, and
                    // the last gives 100.
                    Int32 valuePercentage = (Int32)((Single)(currentCount + 1) / maximumCount * 100.0f);

                    DraroVia.CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressSubContext(dicAllTasks[finishedTask]._filename, true);
                    DraroVia.CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressPercentage(valuePercentage);
                    DraroVia.CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressBar(valuePercentage);
                    DraroVia.CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressCount(currentCount + 1, maximumCount);
                }

                // currentCount is advanced only after the UI update, which is why the percentage
                // and the count above use currentCount + 1.
                allTasks.Remove(finishedTask);
                currentCount++;
            }

            dicAllTasks.Clear();

            // Hands the collected list to BeginTask's callback after every check has finished.
            ELBEVELUtils.SafeInvoke(onNextAction, gameClientUpdateFileInfos);
        }

        /// <summary>
        /// Maps one file to a state: NotExists if the file is absent, CheckSumError if its SHA-256
        /// text differs from the manifest hash, otherwise Integrity. Target is never returned here.
        /// </summary>
        private async Task<ETESFileIntegrityState> CheckingIntegrityFile(FTESIntegrityCheckFileInfo integrityCheckFileInfo)
        {
            // Makes the method return an incomplete task to its caller before any file work
            // starts; the existence and hash checks then run as a continuation.
            await Task.Delay(1);

            if (File.Exists(integrityCheckFileInfo._filename) == false)
            {
                return ETESFileIntegrityState.NotExists;
            }

            String computeHashString = ELBEVELUtilCryptography.ComputeHashByFilename(integrityCheckFileInfo._filename, ETESCryptographyType.SHA256);
            // CompareTo is case-sensitive, so the manifest hash must use the same letter case as
            // the computed hash string.
            if (computeHashString.CompareTo(integrityCheckFileInfo._hash) != 0)
            {
                return ETESFileIntegrityState.CheckSumError;
            }

            return ETESFileIntegrityState.Integrity;
        }
    }
}
