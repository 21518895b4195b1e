/*
 * Exposes launcher configuration as a singleton that forwards nearly every query to one
 * configuration component. Each forwarding method checks the component for null. When the
 * component is missing, it returns an empty string, or ETESLanguageType.None for the language,
 * instead of throwing. InitializeManager and FinalizeManager pass the component's lifecycle calls
 * through. Only the launcher version and the title are produced here instead of being forwarded.
 */
using System;

using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELComponents;

namespace IxvaNia.Classes.ELBEVELConfiguration
{
    /// <summary>
    /// Callers reach it both as CTESConfigurationManager.Instance and as
    /// CTESGenericSingleton&lt;CTESConfigurationManager&gt;.Instance; both go through the same
    /// generic singleton base.
    /// </summary>
    class CTESConfigurationManager : DraroVia.CTESGenericSingleton<CTESConfigurationManager>
    {
        /// <summary>
        /// Feed GetGameLauncherVersion. The patch number packs major and minor as major * 1000 +
        /// minor.
        /// </summary>
        private int _currentReleaseVersion = 1;
        private int _currentPatchVersion   = 2;

        /// <summary>
        /// The single source for all forwarded settings; it is created when the manager instance is
        /// constructed.
        /// </summary>
        private CTESConfigurationComponent _configurationComponent = new CTESConfigurationComponent();

        /// <summary>
        /// Forwards start-up to the component. The getters below add no caching, so they reflect
        /// whatever the component holds after this call.
        /// </summary>
        public void InitializeManager()
        {
            if (_configurationComponent != null)
            {
                _configurationComponent.InitializeComponent();
            }
        }

        public void FinalizeManager()
        {
            if (_configurationComponent != null)
            {
                _configurationComponent.FinalizeComponent();
            }
        }

        /// <summary>
        /// Passes the address straight to the component, which also serves the
        /// Combine...FromCDNAddress methods below.
        /// </summary>
        public void SetCDNAddress(String cdnAddress)
        {
            if (_configurationComponent != null)
            {
                _configurationComponent.SetCDNAddress(cdnAddress);
            }
        }

        /// <summary>
        /// Splits the packed patch number. A value of 2 gives major 2 / 1000 = 0 and minor 2 % 1000
        /// = 2, so with release 1 the result is 1, 0, 2.
        /// </summary>
        public FIxvaNiaVersion GetGameLauncherVersion()
        {
            FIxvaNiaVersion gameLauncherVersion;
            gameLauncherVersion._releaseVersion = _currentReleaseVersion;
            gameLauncherVersion._majorVersion = _currentPatchVersion / 1000;
            gameLauncherVersion._minorVersion = _currentPatchVersion % 1000;

            return gameLauncherVersion;
        }

        public String GetGameLauncherUpdaterName()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetGameLauncherUpdaterName();
            }

            return String.Empty;
        }

        /// <summary>
        /// Returns None when there is no component, a value distinct from any real language.
        /// </summary>
        public ETESLanguageType GetGameAppLanguage()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetGameAppLanguage();
            }

            return ETESLanguageType.None;
        }

        /* remote announce */
        public String GetRemoteNotificationAddress()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetRemoteNotificationAddress();
            }

            return String.Empty;
        }

        /* remote router */
        public String GetRemoteRouterAddress()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetRemoteRouterAddress();
            }

            return String.Empty;
        }

        public String GetIntermediateDownloadDir()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetIntermediateDownloadDir();
            }

            return String.Empty;
        }

        /// <summary>
        /// Returns fixed title text; unlike the other getters, it does not depend on the component.
        /// </summary>
        public String GetGameLauncherTitleName()
        {
            return "Stella Fantasy";
        }

        public String GetGameClientProcessName()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetGameClientProcessName();
            }

            return String.Empty;
        }

        public String GetStartGameClientFileName()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetStartGameClientFileName();
            }

            return String.Empty;
        }

        public String GetLatestGameClientManifestDownloadURL()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetLatestGameClientManifestDownloadURL();
            }

            return String.Empty;
        }

        public String GetLatestGameClientManifestInstallURL()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetLatestGameClientManifestInstallURL();
            }

            return String.Empty;
        }

        /// <summary>
        /// An empty result here makes Directory.Exists fail in the checking task, which then
        /// switches to the install task.
        /// </summary>
        public String GetGameClientInstallPath()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetGameClientInstallPath();
            }

            return String.Empty;
        }

        public String GetGameLauncherUpdaterInstallPath()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetGameLauncherUpdaterInstallPath();
            }

            return String.Empty;
        }

        /// <summary>
        /// CDN-side counterpart of the install-path combiner below. Without a component it returns
        /// an empty string, not the relative name it was given.
        /// </summary>
        public String CombineGameClientFileNameFromCDNAddress(String relativeFileName)
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.CombineGameClientFileNameFromCDNAddress(relativeFileName);
            }

            return String.Empty;
        }

        /// <summary>
        /// The checking task calls this for every manifest entry to get the local file path it
        /// hashes.
        /// </summary>
        public String CombineGameClientFileNameFromGameAppInstallPath(String relativeFileName)
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.CombineGameClientFileNameFromGameAppInstallPath(relativeFileName);
            }

            return String.Empty;
        }

        /// <summary>
        /// The updater-side versions of the client manifest and path getters follow, each with the
        /// same empty-string fallback.
        /// </summary>
        public String GetLatestGameLauncherUpdaterManifestDownloadURL()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetLatestGameLauncherUpdaterManifestDownloadURL();
            }

            return String.Empty;
        }

        public String GetLatestGameLauncherUpdaterManifestInstallURL()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetLatestGameLauncherUpdaterManifestInstallURL();
            }

            return String.Empty;
        }

        public String GetGameLauncherUpdaterInstalledFileName()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetGameLauncherUpdaterInstalledFileName();
            }

            return String.Empty;
        }

        public String CombineGameLauncherUpdaterFileNameFromCDNAddress(String relativeFileName)
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.CombineGameLauncherUpdaterFileNameFromCDNAddress(relativeFileName);
            }

            return String.Empty;
        }

        public String CombineGameLauncherUpdaterFileNameFromGameAppInstallPath(String relativeFileName)
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.CombineGameLauncherUpdaterFileNameFromGameAppInstallPath(relativeFileName);
            }

            return String.Empty;
        }
    }
}
