/*
 * Drives the updater's lifetime through calls that expect a fixed order. AwakeApplication sets
 * process-wide HTTPS settings and initializes each singleton manager. StartApplication applies the
 * configured language and starts the task chain. FinishApplication finalizes the managers and then
 * deletes the intermediate download folder through CleanApplication. The managers share state only
 * through their singleton instances, and Start reads the configuration and localization managers
 * that Awake initializes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using IxvaNiaUpdater.Classes.ELBEVELApplicationTasks;
using IxvaNiaUpdater.Classes.ELBEVELConfiguration;
using IxvaNiaUpdater.Classes.IxvaNia;
using IxvaNiaUpdater.Classes.ELBEVELNetwork;

using DraroVia;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELWindowsForm;

namespace IxvaNiaUpdater.Classes
{
    internal class CTESApplicationManager : CTESGenericSingleton<CTESApplicationManager>
    {
        // Public => System
        public void AwakeApplication()
        {
            // 인증서 검증 및 보안 프로토콜 설정
            ServicePointManager.Expect100Continue = true;
            // The callback accepts a server certificate only when the platform reported no policy
            // errors. Because ServicePointManager is process-wide, this rule and the protocol set
            // below apply to every later WebClient or HttpWebRequest connection, including the
            // network manager's downloads.
            ServicePointManager.ServerCertificateValidationCallback = ((s, cert, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; });
            ServicePointManager.SecurityProtocol
                = SecurityProtocolType.Tls
                | SecurityProtocolType.Tls11
                | SecurityProtocolType.Tls12;

            // Window Form Manager
            CTESWindowsFormManager.Instance.InitializeManager();

            // Config Manager
            CTESConfigurationManager.Instance.InitializeManager();

            // Localization Manager
            string localizationFileName = System.Windows.Forms.Application.ExecutablePath;
            string moduleName = Path.GetFileName(localizationFileName);
            // Removing the module name from the executable path leaves its folder, for example
            // C:\App\Updater.exe becomes C:\App\, which then yields
            // C:\App\Languages\Language.data.
            string localizationFullFileName = Path.Combine(localizationFileName.Replace(moduleName, ""), "Languages\\Language.data");

            CTESLocalizationManager.Instance.InitializeManager(localizationFullFileName);

            // Network Manager
            CTESNetworkManager.Instance.InitializeManager(
                DraroVia.ELBEVELComponents.ELBEVELDownloadModes.ETESDownloadMode.WebClient);

            // Application Task Manager
            CTESApplicationTaskManager.Instance.InitializeManager();

            // GameLauncher Manager
            CIxvaNiaManager.Instance.InitializeManager();
        }

        /// <summary>
        /// The language comes from the configuration manager. Changing to CheckingRouterInfo starts
        /// the task chain, which then advances itself one task at a time.
        /// </summary>
        public void StartApplication()
        {
            // Change Language
            CTESLocalizationManager.Instance.SetLanguage(
                CTESConfigurationManager.Instance.GetGameAppLanguage());

            // Check Router Info
            CTESApplicationTaskManager.Instance.ChangeTask(ETESApplicationTaskType.CheckingRouterInfo);
        }

        public void CleanApplication()
        {
            // 인터미디어트 파일 삭제
            DraroVia.ELBEVELUtilities.ELBEVELUtils.DeleteDirectory(
                CTESConfigurationManager.Instance.GetIntermediateDownloadDir());
        }

        /// <summary>
        /// Every manager is finalized, with the form manager last among them, before the
        /// intermediate download directory is deleted.
        /// </summary>
        public void FinishApplication()
        {
            // Localization Manager
            CTESLocalizationManager.Instance.FinalizeManager();

            // Config Manager
            CTESConfigurationManager.Instance.FinalizeManager();

            // Network Manager
            CTESNetworkManager.Instance.FinalizeManager();

            // Application Task Manager
            CTESApplicationTaskManager.Instance.FinalizeManager();

            // GameLauncher Manager
            CIxvaNiaManager.Instance.FinalizeManager();

            // Window Form Manager
            CTESWindowsFormManager.Instance.FinalizeManager();

            // Clean Application
            CleanApplication();
        }
    }
}
