/*
 * Installs the game client by downloading every file in the latest game client manifest, then
 * returns control to the CheckingGameClient task. BeginTask chains four steps through callbacks.
 * It collects download entries and their total byte size, asks the user to confirm with that size,
 * and makes sure the install drive is a ready fixed drive with enough free space. It then
 * downloads all files as one request. A step moves on only by calling its next action, so a
 * rejected path, a cancel, a drive problem or a download error stops the chain, in most cases
 * followed by exiting the application.
 */
using ByteSizeLib;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using IxvaNia.Classes.ELBEVELConfiguration;
using IxvaNia.Classes.ELBEVELGameClientManager;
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
    internal class CTESApplicationTaskInstallGameClient : CTESApplicationTaskBase
    {
        public override void BeginTask()
        {
            if (false == CTESGenericSingleton<CTESGameClientManager>.Instance.IsRunningGameClient)
            {
                CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().ResetAll();
                CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressMainContext((int)EIxvaNiaGlobalStringIndex.ProgressStartInstallGameClient);
            }

            StartCheckingInstallGameClientFileInfo(installGameFileInfo =>
            {
                ConfirmGameInstallation(installGameFileInfo._downloadFileTotalSize, () =>
                {
                    StartCheckingDriveCapacity(installGameFileInfo._downloadFileTotalSize, () =>
                    {
                        StartInstallGameClientFiles(installGameFileInfo._downloadFileInfos, () =>
                        {
                            CTESGenericSingleton<CTESApplicationTaskManager>.Instance.ChangeTask(ETESApplicationTaskType.CheckingGameClient);
                        });
                    });
                });
            });
        }

        public override void EndTask()
        {
            if (false == CTESGenericSingleton<CTESGameClientManager>.Instance.IsRunningGameClient)
            {
                CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressMainContext((int)EIxvaNiaGlobalStringIndex.ProgressSuccessOfInstallGameClient);
            }
        }

        /// <summary>
        /// Carries the result of the first step into the later ones: the download entries for every
        /// manifest file, plus the sum of their sizes. That sum drives both the confirmation text
        /// and the free-space check.
        /// </summary>
        struct FTESInstallGameFileInfo
        {
            public List<FTESDownloadAttribute> _downloadFileInfos;
            public ByteSize _downloadFileTotalSize;
        }

        /// <summary>
        /// Each manifest entry becomes one download attribute. Its source is the CDN address
        /// combined with the relative path, and its target is the install path combined with the
        /// same path. The path check runs before the entry is added, so a single bad path stops the
        /// whole install, and nextAction is never called, whatever the message box returns.
        /// </summary>
        private void StartCheckingInstallGameClientFileInfo(System.Action<FTESInstallGameFileInfo> nextAction)
        {
            FTESInstallGameFileInfo installGameFileInfo = new FTESInstallGameFileInfo();
            installGameFileInfo._downloadFileInfos = new List<FTESDownloadAttribute>();
            installGameFileInfo._downloadFileTotalSize = new ByteSize();

            foreach(FTESGameClientFileInfo gameClientFileInfo in CTESGenericSingleton<CTESGameClientManager>.Instance.GetLatestGameClientFileInfos())
            {
                string relativeFilePath = gameClientFileInfo._filePath;
                if (false == IsRelativePathInsideBase(relativeFilePath))
                {
                    string errorMessage = "Invalid File Path : " + relativeFilePath;
                    if (DialogResult.OK == System.Windows.Forms.MessageBox.Show(errorMessage))
                    {
                        System.Windows.Forms.Application.Exit();
                        return;
                    }
                    return;
                }

                FTESDownloadAttribute downloadAttribute = new FTESDownloadAttribute();
                downloadAttribute._downloadURL = CTESGenericSingleton<CTESConfigurationManager>.Instance.CombineGameClientFileNameFromCDNAddress(relativeFilePath);
                downloadAttribute._installURL = CTESGenericSingleton<CTESConfigurationManager>.Instance.CombineGameClientFileNameFromGameAppInstallPath(relativeFilePath);
                installGameFileInfo._downloadFileInfos.Add(downloadAttribute);

                // ByteSize is a value type, so AddBytes returns a new total that must be assigned
                // back. For example, files of 400 and 600 bytes give a total of 1,000 bytes.
                installGameFileInfo._downloadFileTotalSize = installGameFileInfo._downloadFileTotalSize.AddBytes(gameClientFileInfo._fileBytes);
            }

            ELBEVELUtils.SafeInvoke(nextAction, installGameFileInfo);
        }

        /// <summary>
        /// Rejects a rooted path, and any path with a segment that is '..' after trimming,
        /// splitting on both directory separator characters. For example, sub/data.pak passes,
        /// while sub/../../x.dll and sub/ .. /x both fail. A null path is reported as inside.
        /// </summary>
        private static bool IsRelativePathInsideBase(string relativeFilePath)
        {
            if (null == relativeFilePath)
            {
                return true;
            }

            if (Path.IsPathRooted(relativeFilePath))
            {
                return false;
            }

            foreach (string segment in relativeFilePath.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar))
            {
                if (".." == segment.Trim())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Shows an OK/Cancel box owned by the main form, run through ELBEVELUtils.SafeInvoke with
        /// that form. OK continues and Cancel exits the application. The size is printed with two
        /// decimals in the largest whole decimal unit, so 1,500,000,000 bytes appears as 1.50 GB.
        /// </summary>
        private void ConfirmGameInstallation(ByteSize requireTotalByteSize, System.Action nextAction)
        {
            ELBEVELUtils.SafeInvoke(CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>(), () =>
            {
                string caption = CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString((int)EIxvaNiaGlobalStringIndex.InstallConfirmCaption);
                string messageFormat = CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString((int)EIxvaNiaGlobalStringIndex.InstallConfirmMessageFormat);
                string requireTotalSizeString = string.Format("{0:0.00} {1}", requireTotalByteSize.LargestWholeNumberDecimalValue, requireTotalByteSize.LargestWholeNumberDecimalSymbol);
                string message = string.Format(messageFormat, requireTotalSizeString);

                DialogResult result = System.Windows.Forms.MessageBox.Show(CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>(), message, caption, MessageBoxButtons.OKCancel);
                switch (result)
                {
                    case DialogResult.OK:
                        {
                            ELBEVELUtils.SafeInvoke(nextAction);
                        }
                        break;
                    case DialogResult.Cancel:
                        {
                            System.Windows.Forms.Application.Exit();
                        }
                        break;
                    default:
                        {
                            if (DialogResult.OK == System.Windows.Forms.MessageBox.Show("Not Supported Type : " + result.ToString()))
                            {
                                System.Windows.Forms.Application.Exit();
                                return;
                            }
                        }
                        break;
                }
            });
        }

        /// <summary>
        /// The drive type is checked before IsReady, and both before any size is read, because
        /// DriveInfo.TotalSize and AvailableFreeSpace throw when the drive is not ready.
        /// </summary>
        private void StartCheckingDriveCapacity(ByteSize requireTotalByteSize, System.Action nextAction)
        {
            DriveInfo di = new DriveInfo(CTESGenericSingleton<CTESConfigurationManager>.Instance.GetGameClientInstallPath());
            if(DriveType.Fixed != di.DriveType)
            {
                string errorMessage = CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString((int)EIxvaNiaGlobalStringIndex.NotFixedDriveName);
                if (DialogResult.OK == System.Windows.Forms.MessageBox.Show(errorMessage))
                {
                    System.Windows.Forms.Application.Exit();
                    return;
                }
                return;
            }

            if(false == di.IsReady)
            {
                string errorMessage = CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString((int)EIxvaNiaGlobalStringIndex.NotReadyDrive);
                if (DialogResult.OK == System.Windows.Forms.MessageBox.Show(errorMessage))
                {
                    System.Windows.Forms.Application.Exit();
                    return;
                }
                return;
            }

            FTESDriveInfo driveInfo = new FTESDriveInfo();
            driveInfo._driveName = di.Name;
            driveInfo._usageDriveSize = ByteSize.FromBytes(di.TotalSize - di.AvailableFreeSpace);
            driveInfo._totalDriveSize = ByteSize.FromBytes(di.TotalSize);
            driveInfo._remainDriveSize = ByteSize.FromBytes(di.AvailableFreeSpace);

            // The comparison uses the free space available to the current user and also refuses
            // equality. With exactly 2,000,000,000 bytes free and 2,000,000,000 required, the
            // install is refused.
            if (driveInfo._remainDriveSize.Bytes <= requireTotalByteSize.Bytes)
            {
                string requireTotalSizeString = string.Format("{0:0.00} {1}", requireTotalByteSize.LargestWholeNumberDecimalValue, requireTotalByteSize.LargestWholeNumberDecimalSymbol);
                // The NotEnoughCapacityDriveName format receives the drive name as {0} and the
                // required size text as {1}.
                string errorMessage = string.Format(CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString((int)EIxvaNiaGlobalStringIndex.NotEnoughCapacityDriveName), driveInfo._driveName, requireTotalSizeString);
                if (DialogResult.OK == System.Windows.Forms.MessageBox.Show(errorMessage))
                {
                    System.Windows.Forms.Application.Exit();
                    return;
                }
                return;
            }

            ELBEVELUtils.SafeInvoke(nextAction);
        }

        /// <summary>
        /// All collected entries go into a single download request. nextAction therefore runs at
        /// most once, from the one completion callback, when its error message is empty.
        /// </summary>
        private void StartInstallGameClientFiles(List<FTESDownloadAttribute> downloadFileInfos, System.Action nextAction)
        {
            FTESDownloadFileInfo downloadFileInfo = new FTESDownloadFileInfo();
            downloadFileInfo._downloadAttributes = new List<FTESDownloadAttribute>();
            downloadFileInfo._downloadAttributes.AddRange(downloadFileInfos);
            downloadFileInfo._downloadCompleteAction = new System.Action<FTESDownloadCompleteData>(downloadCompleteData =>
            {
                if (string.Empty == downloadCompleteData._errorMessage)
                {
                    ELBEVELUtils.SafeInvoke(nextAction);
                }
                else if (DialogResult.OK == System.Windows.Forms.MessageBox.Show(downloadCompleteData._errorMessage))
                {
                    System.Windows.Forms.Application.Exit();
                    return;
                }
            });

            CTESGenericSingleton<CTESNetworkManager>.Instance.StartDownloadFile(downloadFileInfo);
        }
    }
}
