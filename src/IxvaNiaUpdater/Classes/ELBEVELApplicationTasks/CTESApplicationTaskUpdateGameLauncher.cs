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
        public override void BeginTask()
        {
            CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().ResetAll();
            CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressMainContext(stringId: 5000);

            StartConfigureUpdateFileList(onFinishAction: (List<FTESDownloadAttribute> downloadAttributes) =>
            {
                StartUpdatingOfConfiguredUpdateFileList(downloadAttributes);
            });
        }

        public override void EndTask()
        {
        }

        private void StartConfigureUpdateFileList(Action<List<FTESDownloadAttribute>> onFinishAction)
        {
            var downloadAttributes = new List<FTESDownloadAttribute>();
            var shouldUpdateGameLauncherFileInfos = CTESGenericSingleton<CIxvaNiaManager>.Instance.GetShouldUpdateGameLauncherFileInfos();

            foreach (var iter in shouldUpdateGameLauncherFileInfos)
            {
                var launcherFilePath = iter._filePath;
                var downloadAttribute = new FTESDownloadAttribute
                {
                    _downloadURL = CTESGenericSingleton<CTESConfigurationManager>.Instance.CombineGameLauncherFileNameFromCDNAddress(fileName: launcherFilePath),
                    _installURL = CTESGenericSingleton<CTESConfigurationManager>.Instance.CombineGameLauncherFileNameFromGameAppInstallPath(fileName: launcherFilePath)
                };

                downloadAttributes.Add(downloadAttribute);
            }

            ELBEVELUtils.SafeInvoke(action: onFinishAction, downloadAttributes);
        }

        private void StartUpdatingOfConfiguredUpdateFileList(List<FTESDownloadAttribute> downloadInfos)
        {
            var downloadFileInfo = new FTESDownloadFileInfo
            {
                _downloadAttributes = new List<FTESDownloadAttribute>(),
                _downloadCompleteAction = new Action<FTESDownloadCompleteData>((FTESDownloadCompleteData downloadCompleteData) =>
                {
                    if (string.Empty != downloadCompleteData._errorMessage)
                    {
                        if (DialogResult.OK == MessageBox.Show(text: downloadCompleteData._errorMessage))
                        {
                            Application.Exit();
                        }

                        return;
                    }

                    CTESGenericSingleton<CIxvaNiaManager>.Instance.IsAlreadyCheckedOnce = true;
                    CTESGenericSingleton<CTESApplicationTaskManager>.Instance.ChangeTask(applicationTaskType: ETESApplicationTaskType.CheckingGameLauncher);
                })
            };

            downloadFileInfo._downloadAttributes.AddRange(collection: downloadInfos);

            CTESGenericSingleton<CTESNetworkManager>.Instance.StartDownloadFile(downloadInfo: downloadFileInfo);
        }
    }
}
