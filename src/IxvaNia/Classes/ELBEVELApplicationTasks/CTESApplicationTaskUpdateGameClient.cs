/*
 * Updates the game client's outdated files through a chain of three callback steps. The first
 * collects download entries and their total size. The second checks that the install drive is a
 * ready, fixed drive with enough free space. The third hands the entries to the network manager.
 * Each step calls the next only on success; on failure it shows a message box, calls
 * Application.Exit after an OK result, and the chain stops. When the downloads finish without
 * error, the game client manager is marked as already checked and the task manager switches to
 * CheckingGameClient. The main form's progress text is set only while the game client is not
 * running.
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
using IxvaNia.Classes.ELBEVELGameClientManager;
using IxvaNia.Classes.ELBEVELNetwork;

namespace IxvaNia.Classes.ELBEVELApplicationTasks
{
    internal class CTESApplicationTaskUpdateGameClient : CTESApplicationTaskBase
    {
        /// <summary>
        /// Result of the collection step: one download entry per outdated file, plus the sum of
        /// their sizes. It is passed by value to the next step.
        /// </summary>
        private struct FTESGameClientUpdateFileInfo
        {
            public List<FTESDownloadAttribute> _downloadFileInfos;
            public ByteSize _downloadFileTotalSize;
        }

        #region Public Method
        public override void BeginTask()
        {
            // The main form is reset and shown a start message only while the game client is not
            // running. Otherwise the update runs without touching the form.
            if (false == CTESGenericSingleton<CTESGameClientManager>.Instance.IsRunningGameClient)
            {
                CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().ResetAll();
                CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressMainContext(CTESGenericSingleton<CTESLocalizationManager>.Instance.GetGlobalString((int)ETESLocalizationGlobalTextKey.UpdateGameClientFileStarted));
            }

            StartConfigureUpdateGameClientFileInfos((FTESGameClientUpdateFileInfo gameClientUpdateFileInfo) =>
            {
                StartCheckingDriveCapacity(gameClientUpdateFileInfo._downloadFileTotalSize, () =>
                {
                    StartUpdateGameClientFiles(gameClientUpdateFileInfo._downloadFileInfos, () =>
                    {
                        // The flag is set before ChangeTask so that the CheckingGameClient task
                        // started next already sees it as true.
                        CTESGenericSingleton<CTESGameClientManager>.Instance.IsAlreadyCheckedOnce = true;
                        CTESGenericSingleton<CTESApplicationTaskManager>.Instance.ChangeTask(ETESApplicationTaskType.CheckingGameClient);
                    });
                });
            });
        }

        /// <summary>
        /// The task manager calls this when it switches away, including from the ChangeTask in
        /// BeginTask's last callback. It writes the end message and clears the sub-progress text
        /// under the same running-client condition as BeginTask.
        /// </summary>
        public override void EndTask()
        {
            if (false == CTESGenericSingleton<CTESGameClientManager>.Instance.IsRunningGameClient)
            {
                CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressMainContext(CTESGenericSingleton<CTESLocalizationManager>.Instance.GetGlobalString((int)ETESLocalizationGlobalTextKey.UpdateGameClientFileEnded));
                CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressSubContext("", false);
            }
        }
        #endregion

        #region Private Method
        private void StartConfigureUpdateGameClientFileInfos(Action<FTESGameClientUpdateFileInfo> nextAction)
        {
            FTESGameClientUpdateFileInfo gameClientUpdateFileInfo = new FTESGameClientUpdateFileInfo();
            gameClientUpdateFileInfo._downloadFileInfos = new List<FTESDownloadAttribute>();
            gameClientUpdateFileInfo._downloadFileTotalSize = ByteSize.FromBytes(0);

            // Each file listed by the game client manager gets a CDN download URL and a local
            // install target, both built from its _filePath.
            foreach (FTESGameClientFileInfo gameClientFileInfo in CTESGenericSingleton<CTESGameClientManager>.Instance.GetShouldUpdateGameClientFileInfos())
            {
                string fileName = gameClientFileInfo._filePath;
                FTESDownloadAttribute downloadAttribute = new FTESDownloadAttribute();

                downloadAttribute._downloadURL = CTESGenericSingleton<CTESConfigurationManager>.Instance.CombineGameClientFileNameFromCDNAddress(fileName);
                downloadAttribute._installURL = CTESGenericSingleton<CTESConfigurationManager>.Instance.CombineGameClientFileNameFromGameAppInstallPath(fileName);
                gameClientUpdateFileInfo._downloadFileInfos.Add(downloadAttribute);

                // AddBytes returns a new ByteSize, so the result must be reassigned. For files of
                // 1,000 and 2,500 bytes, the total becomes 3,500 bytes. With no files, the total
                // stays 0 and the list stays empty.
                gameClientUpdateFileInfo._downloadFileTotalSize = gameClientUpdateFileInfo._downloadFileTotalSize.AddBytes(gameClientFileInfo._fileBytes);
            }

            ELBEVELUtils.SafeInvoke(nextAction, gameClientUpdateFileInfo);
        }

        private void StartCheckingDriveCapacity(ByteSize requireTotalByteSize, Action nextAction)
        {
            // DriveInfo takes its drive from the root of the game client install path.
            DriveInfo driveInfo = new DriveInfo(CTESGenericSingleton<CTESConfigurationManager>.Instance.GetGameClientInstallPath());
            // DriveType is checked first because it can be read even when the drive is not ready.
            if (DriveType.Fixed != driveInfo.DriveType)
            {
                string notSupportMessage = CTESGenericSingleton<CTESLocalizationManager>.Instance.GetGlobalString((int)ETESLocalizationGlobalTextKey.DriveTypeIsNotFixed);

                if (DialogResult.OK == MessageBox.Show(notSupportMessage))
                {
                    Application.Exit();
                }

                return;
            }

            // The size properties read below throw on a drive that is not ready, so this check
            // must stay ahead of them.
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
            // Free space equal to the requirement also fails. For example, with 2,500,000,000
            // bytes both free and required, the message reports the drive name and "2.50 GB" from
            // the format below.
            if (driveSizeInfo._remainDriveSize.Bytes <= requireTotalByteSize.Bytes)
            {
                string requireTotalSizeString = string.Format("{0:0.00} {1}", requireTotalByteSize.LargestWholeNumberDecimalValue, requireTotalByteSize.LargestWholeNumberDecimalSymbol);
                string driveNotEnoughSpaceFormat = string.Format(CTESGenericSingleton<CTESLocalizationManager>.Instance.GetGlobalString((int)ETESLocalizationGlobalTextKey.DriveNotEnoughSpace), driveSizeInfo._driveName, requireTotalSizeString);

                // Application.Exit returns to this method, so the return below still keeps
                // nextAction from running.
                if (DialogResult.OK == MessageBox.Show(driveNotEnoughSpaceFormat))
                {
                    Application.Exit();
                }

                return;
            }

            ELBEVELUtils.SafeInvoke(nextAction);
        }

        private void StartUpdateGameClientFiles(List<FTESDownloadAttribute> downloadFileInfos, Action nextAction)
        {
            FTESDownloadFileInfo downloadFileInfo = new FTESDownloadFileInfo();
            downloadFileInfo._downloadAttributes = new List<FTESDownloadAttribute>();
            downloadFileInfo._downloadAttributes.AddRange(downloadFileInfos);
            // Runs when the network manager reports completion. Only an _errorMessage equal to
            // string.Empty counts as success. Any other value, null included, is shown to the user
            // and the chain does not continue.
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
            // The network manager receives the new list filled by AddRange above, not the list
            // built in the collection step.
            CTESGenericSingleton<CTESNetworkManager>.Instance.StartDownloadFile(downloadFileInfo);
        }
        #endregion
    }
}
