/*
 * Runs the launcher's lifecycle through shared singleton managers. AwakeApplication sets
 * process-wide HTTPS settings and initializes the configuration, localization, network, task and
 * game client managers. StartApplication then reads the language and launcher version from the
 * configuration, shows the version on the main form, marks the game client as not executable, and
 * moves the task manager to the router-info check. It must run after AwakeApplication.
 * FinishApplication finalizes the managers and then deletes the intermediate download folder.
 */
using IxvaNia.Classes.ELBEVELApplicationTasks;
using IxvaNia.Classes.ELBEVELConfiguration;
using IxvaNia.Classes.ELBEVELGameClientManager;
using IxvaNia.Classes.ELBEVELNetwork;
using DraroVia;
using DraroVia.ELBEVELComponents.ELBEVELDownloadModes;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELUtilities;
using DraroVia.ELBEVELWindowsForm;
using System.IO;
using System.Net;

namespace IxvaNia
{
    class CTESApplicationManager : CTESGenericSingleton<CTESApplicationManager>
    {
        /// <summary>
        /// Must run before StartApplication, which relies on the configuration and localization
        /// managers set up here.
        /// </summary>
        public void AwakeApplication()
        {
            //  SSL Communication.
            ServicePointManager.Expect100Continue = true;
            // The callback accepts a server certificate only when the TLS handshake reported no
            // policy errors at all.
            ServicePointManager.ServerCertificateValidationCallback = (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };
            // SystemDefault leaves the choice of TLS version to the operating system.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;

            //  Initialize configuration manager.
            CTESGenericSingleton<CTESConfigurationManager>.Instance.InitializeManager();

            //  Initialize localization manager.
            string languageFilePath = Path.Combine(Directory.GetCurrentDirectory(), "Languages\\Language.data");
            // The path is built from the current working directory, so it follows the process's
            // working directory.
            CTESGenericSingleton<CTESLocalizationManager>.Instance.InitializeManager(languageFilePath);

            //  Initialize network manager.
            CTESGenericSingleton<CTESNetworkManager>.Instance.InitializeManager(ETESDownloadMode.WebClient);

            //  Initialize task manager.
            CTESGenericSingleton<CTESApplicationTaskManager>.Instance.InitializeManager();

            //  Initialize game client manager.
            CTESGenericSingleton<CTESGameClientManager>.Instance.InitializeManager();
        }

        /// <summary>
        /// SetExecutableGameClient(false) runs before the task change, so the client is marked not
        /// executable before any checking task begins.
        /// </summary>
        public void StartApplication()
        {
            //  Change localization string data.
            CTESGenericSingleton<CTESLocalizationManager>.Instance.SetLanguage(CTESGenericSingleton<CTESConfigurationManager>.Instance.GetGameAppLanguage());

            //  Set launcher version.
            FIxvaNiaVersion launcherVersion = CTESGenericSingleton<CTESConfigurationManager>.Instance.GetGameLauncherVersion();
            // Passes the release, major and minor parts of the configured version to the main
            // form.
            CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetLauncherVersion(launcherVersion._releaseVersion, launcherVersion._majorVersion, launcherVersion._minorVersion);

            //  Set executable game client.
            CTESGenericSingleton<CTESGameClientManager>.Instance.SetExecutableGameClient(false);

            //  Change application task to must do start checking work.
            CTESGenericSingleton<CTESApplicationTaskManager>.Instance.ChangeTask(ETESApplicationTaskType.CheckingRouterInfo);
        }

        /// <summary>
        /// Also reached from FinishApplication as its last step.
        /// </summary>
        public void CleanApplication()
        {
            ELBEVELUtils.DeleteDirectory(CTESGenericSingleton<CTESConfigurationManager>.Instance.GetIntermediateDownloadDir());
        }

        /// <summary>
        /// Managers are finalized in a different order from initialization. Cleanup comes last and
        /// still asks the configuration manager for the download directory.
        /// </summary>
        public void FinishApplication()
        {
            //  Finalize localization manager.
            CTESGenericSingleton<CTESLocalizationManager>.Instance.FinalizeManager();

            //  Finalize configuration manager.
            CTESGenericSingleton<CTESConfigurationManager>.Instance.FinalizeManager();

            //  Finalize network manager.
            CTESGenericSingleton<CTESNetworkManager>.Instance.FinalizeManager();

            //  Finalize game client manager.
            CTESGenericSingleton<CTESGameClientManager>.Instance.FinalizeManager();

            //  Finalize task manager.
            CTESGenericSingleton<CTESApplicationTaskManager>.Instance.FinalizeManager();

            //  Delete intermediate download folder.
            CleanApplication();
        }
    }
}
