/*
 * Updates the launcher updater's outdated files with the same three callback steps as the game
 * client update. It gathers download entries and their total size from the updater manager, checks
 * the updater install drive, then starts the downloads through the network manager. A failed step
 * shows a message box, exits the application after an OK result, and stops the chain. On success,
 * the updater manager is marked as already checked and the task manager switches back to
 * CheckingGameLauncherUpdater. Unlike the game client update, this task writes no progress text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using ByteSizeLib;

using DraroVia;

using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELUtilities;

using DraroVia.ELBEVELWindowsForm;
using DraroVia.ELBEVELWindowsForm.ELBEVELWindow;

using DraroVia.ELBEVELComponents;

using IxvaNia.Classes.ELBEVELConfiguration;
using IxvaNia.Classes.IxvaNiaUpdater;
using IxvaNia.Classes.ELBEVELNetwork;

namespace IxvaNia.Classes.ELBEVELApplicationTasks
{
    internal class CTESApplicationTaskUpdateGameLauncherUpdater : CTESApplicationTaskBase
    {
        /// <summary>
        /// One download entry per outdated updater file, plus their summed size. It is built once
        /// and passed to the next step.
        /// </summary>
        private struct FIxvaNiaUpdaterUpdateFileInfo
        {
            public List<FTESDownloadAttribute> _downloadFileInfos;
            public ByteSize _downloadFileTotalSize;
        }

        #region Public Method
        public override void BeginTask()
        {
            StartConfigureUpdateGameLauncherUpdaterFileInfos((FIxvaNiaUpdaterUpdateFileInfo gameLauncherUpdaterUpdateFileInfo) =>
            {
                StartCheckingDriveCapacity(gameLauncherUpdaterUpdateFileInfo._downloadFileTotalSize, () =>
                {
                    StartUpdateGameLauncherUpdaterFiles(gameLauncherUpdaterUpdateFileInfo._downloadFileInfos, () =>
                    {
                        // Set before ChangeTask so that the CheckingGameLauncherUpdater task
                        // started next sees the updater as already checked.
                        CTESGenericSingleton<CIxvaNiaUpdaterManager>.Instance.IsAlreadyCheckedOnce = true;
                        CTESGenericSingleton<CTESApplicationTaskManager>.Instance.ChangeTask(ETESApplicationTaskType.CheckingGameLauncherUpdater);
                    });
                });
            });
        }

        /// <summary>
        /// Empty because BeginTask sets no form state. The task manager still calls it when
        /// switching away.
        /// </summary>
        public override void EndTask()
        {

        }
        #endregion

        #region Private Method
        private void StartConfigureUpdateGameLauncherUpdaterFileInfos(Action<FIxvaNiaUpdaterUpdateFileInfo> nextAction)
        {
            FIxvaNiaUpdaterUpdateFileInfo gameLauncherUpdaterUpdateFileInfo = new FIxvaNiaUpdaterUpdateFileInfo();
            gameLauncherUpdaterUpdateFileInfo._downloadFileInfos = new List<FTESDownloadAttribute>();
            gameLauncherUpdaterUpdateFileInfo._downloadFileTotalSize = ByteSize.FromBytes(0);

            // File paths come from the updater manager. They are joined with the updater-specific
            // CDN address and install path, not the game client ones.
            foreach (FIxvaNiaUpdaterFileInfo gameLauncherUpdaterFileInfo in CTESGenericSingleton<CIxvaNiaUpdaterManager>.Instance.GetShouldUpdateGameLauncherUpdaterFileInfos())
            {
                string fileName = gameLauncherUpdaterFileInfo._filePath;
                FTESDownloadAttribute downloadAttribute = new FTESDownloadAttribute();

                downloadAttribute._downloadURL = CTESGenericSingleton<CTESConfigurationManager>.Instance.CombineGameLauncherUpdaterFileNameFromCDNAddress(fileName);
                downloadAttribute._installURL = CTESGenericSingleton<CTESConfigurationManager>.Instance.CombineGameLauncherUpdaterFileNameFromGameAppInstallPath(fileName);
                gameLauncherUpdaterUpdateFileInfo._downloadFileInfos.Add(downloadAttribute);

                // Sizes are summed as doubles through AddBytes. An empty list leaves a total of 0
                // bytes and no entries.
                gameLauncherUpdaterUpdateFileInfo._downloadFileTotalSize = gameLauncherUpdaterUpdateFileInfo._downloadFileTotalSize.AddBytes(gameLauncherUpdaterFileInfo._fileBytes);
            }

            ELBEVELUtils.SafeInvoke(nextAction, gameLauncherUpdaterUpdateFileInfo);
        }

        private void StartCheckingDriveCapacity(ByteSize requireTotalByteSize, Action nextAction)
        {
            // The drive checked is the updater's install drive, which may differ from the game
            // client's drive.
            DriveInfo driveInfo = new DriveInfo(CTESGenericSingleton<CTESConfigurationManager>.Instance.GetGameLauncherUpdaterInstallPath());
            if (DriveType.Fixed != driveInfo.DriveType)
            {
                string notSupportMessage = CTESGenericSingleton<CTESLocalizationManager>.Instance.GetGlobalString((int)ETESLocalizationGlobalTextKey.DriveTypeIsNotFixed);

                if (DialogResult.OK == MessageBox.Show(notSupportMessage))
                {
                    Application.Exit();
                }

                return;
            }

            // This check must come before the TotalSize and AvailableFreeSpace reads, which throw
            // on a drive that is not ready.
            if (false == driveInfo.IsReady)
            {
                string driveIsNotReady = CTESGenericSingleton<CTESLocalizationManager>.Instance.GetGlobalString((int)ETESLocalizationGlobalTextKey.DriveIsNotReady);

                if (DialogResult.OK == MessageBox.Show(driveIsNotReady))
                {
                    Application.Exit();
                }

                return;
            }

            FTESDriveInfo driveSizeInfo = new FTESDriveInfo();
            driveSizeInfo._driveName = driveInfo.Name;
            driveSizeInfo._usageDriveSize = ByteSize.FromBytes(driveInfo.TotalSize - driveInfo.AvailableFreeSpace);
            driveSizeInfo._totalDriveSize = ByteSize.FromBytes(driveInfo.TotalSize);
            driveSizeInfo._remainDriveSize = ByteSize.FromBytes(driveInfo.AvailableFreeSpace);
            // Uses <=, so free space exactly equal to the requirement is rejected. For example,
            // 500 bytes free against 500 required shows the not-enough-space message.
            if (driveSizeInfo._remainDriveSize.Bytes <= requireTotalByteSize.Bytes)
            {
                string requireTotalSizeString = string.Format("{0:0.00} {1}", requireTotalByteSize.LargestWholeNumberDecimalValue, requireTotalByteSize.LargestWholeNumberDecimalSymbol);
                string driveNotEnoughSpaceFormat = string.Format(CTESGenericSingleton<CTESLocalizationManager>.Instance.GetGlobalString((int)ETESLocalizationGlobalTextKey.DriveNotEnoughSpace), driveSizeInfo._driveName, requireTotalSizeString);

                // Application.Exit returns here, and the return below still keeps nextAction from
                // running whatever the dialog result.
                if (DialogResult.OK == MessageBox.Show(driveNotEnoughSpaceFormat))
                {
                    Application.Exit();
                }

                return;
            }

            ELBEVELUtils.SafeInvoke(nextAction);
        }

        private void StartUpdateGameLauncherUpdaterFiles(List<FTESDownloadAttribute> downloadFileInfos, Action nextAction)
        {
            FTESDownloadFileInfo downloadFileInfo = new FTESDownloadFileInfo();
            downloadFileInfo._downloadAttributes = new List<FTESDownloadAttribute>();
            downloadFileInfo._downloadAttributes.AddRange(downloadFileInfos);
            // Continues to nextAction only when _errorMessage equals string.Empty. Otherwise the
            // message is shown and the chain ends.
            downloadFileInfo._downloadCompleteAction = (FTESDownloadCompleteData downloadCompleteData) =>
            {
                if (string.Empty == downloadCompleteData._errorMessage)
                {
                    ELBEVELUtils.SafeInvoke(nextAction);
                }
                else
                {
                    if (DialogResult.OK == MessageBox.Show(downloadCompleteData._errorMessage))
                    {
                        Application.Exit();
                    }
                }
            };
            CTESGenericSingleton<CTESNetworkManager>.Instance.StartDownloadFile(downloadFileInfo);
        }
        #endregion
    }
}
