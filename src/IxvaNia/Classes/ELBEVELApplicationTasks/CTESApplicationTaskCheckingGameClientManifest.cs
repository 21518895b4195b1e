/*
 * Downloads the latest game client manifest, passes it to the game client manager, and moves the
 * application to the CheckingGameClient task. BeginTask only builds a one-entry download request
 * and starts it. Everything after that happens in the completion callback, so the task change
 * happens whenever the network manager reports completion. The main form's progress text is
 * touched only when the game client manager's IsRunningGameClient is false: BeginTask shows the
 * checking message and EndTask shows the checked message.
 */
using System.Collections.Generic;
using IxvaNia.Classes.ELBEVELConfiguration;
using IxvaNia.Classes.ELBEVELGameClientManager;
using IxvaNia.Classes.ELBEVELNetwork;
using IxvaNia.Classes.ELBEVELWindowsForm;
using DraroVia;
using DraroVia.ELBEVELComponents;
using DraroVia.ELBEVELWindowsForm;
using ELBEVELLocalization = DraroVia.ELBEVELLocalization;

namespace IxvaNia.Classes.ELBEVELApplicationTasks
{
    internal class CTESApplicationTaskCheckingGameClientManifest : CTESApplicationTaskBase
    {
        public override void BeginTask()
        {
            if(false == CTESGenericSingleton<CTESGameClientManager>.Instance.IsRunningGameClient)
            {
                CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().ResetAll();
                CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressMainContext(CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString((int)EIxvaNiaGlobalStringIndex.ProgressCheckingManifest));
            }

            // The request carries a single attribute holding the remote manifest URL and a local
            // install path. That same install path is later handed to ParseGameClientManifest.
            FTESDownloadFileInfo downloadManifestInfo = new FTESDownloadFileInfo();
            downloadManifestInfo._downloadAttributes = new List<FTESDownloadAttribute>();
            
            FTESDownloadAttribute downloadAttribute = new FTESDownloadAttribute();
            downloadAttribute._downloadURL = CTESGenericSingleton<CTESConfigurationManager>.Instance.GetLatestGameClientManifestDownloadURL();
            downloadAttribute._installURL = CTESGenericSingleton<CTESConfigurationManager>.Instance.GetLatestGameClientManifestInstallURL();

            downloadManifestInfo._downloadAttributes.Add(downloadAttribute);
            downloadManifestInfo._downloadCompleteAction = new System.Action<FTESDownloadCompleteData>(downloadCompleteData =>
            {
                // Success is signalled only by an error message equal to string.Empty. On success,
                // IsAlreadyCheckedOnce on the game client manager is cleared before the manifest
                // is parsed and the task changes. Any other text is shown in a message box, and
                // the application exits when the box is closed with OK; no task change follows.
                if (string.Empty == downloadCompleteData._errorMessage)
                {
                    CTESGenericSingleton<CTESGameClientManager>.Instance.IsAlreadyCheckedOnce = false;
                    CTESGenericSingleton<CTESGameClientManager>.Instance.ParseGameClientManifest(downloadAttribute._installURL);

                    CTESGenericSingleton<CTESApplicationTaskManager>.Instance.ChangeTask(ETESApplicationTaskType.CheckingGameClient);
                }
                else if (System.Windows.Forms.DialogResult.OK == System.Windows.Forms.MessageBox.Show(downloadCompleteData._errorMessage))
                {
                    System.Windows.Forms.Application.Exit();
                    return;
                }
            });

            CTESGenericSingleton<CTESNetworkManager>.Instance.StartDownloadFile(downloadManifestInfo);
        }

        public override void EndTask()
        {
            if (false == CTESGenericSingleton<CTESGameClientManager>.Instance.IsRunningGameClient)
            {
                CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressMainContext(CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString((int)EIxvaNiaGlobalStringIndex.ProgressCheckedManifest));
            }
        }
    }
}
