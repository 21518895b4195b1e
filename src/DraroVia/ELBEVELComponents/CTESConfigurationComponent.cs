/*
 * Supplies the fixed names, registry-backed settings, local install paths and CDN URLs the
 * launcher works with. Constant names are joined into a registry key under Software, from which
 * the install path, language and remote service addresses are read. Local paths hang off that
 * install path. CDN URLs hang off an address that callers must first store with SetCDNAddress.
 * Init and finalize do no work, and that CDN address is the only state that changes.
 */
using System;
using System.IO;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELUtilities;

namespace DraroVia.ELBEVELComponents
{
    internal class CTESConfigurationComponent
    {
        public void InitializeComponent()
        {
            // just left empty
        }

        public void FinalizeComponent()
        {
            // just left empty
        }

        public string GetCompanyName() { return "QuavoNex"; }
        public string GetGameAppName() { return "StellaFantasy"; }
        /// <summary>
        /// When the registry lookup yields null, the built-in default address is used instead; the
        /// router address on the next line follows the same rule.
        /// </summary>
        public string GetRemoteNotificationAddress() { return ELBEVELUtilRegistry.GetRegistryValue<string>(GetGameAppRegistryKeyPath(), "RemoteNotificationAddress") ?? "https://notification.launcher.example/"; }
        public string GetRemoteRouterAddress() { return ELBEVELUtilRegistry.GetRegistryValue<string>(GetGameAppRegistryKeyPath(), "RemoteRouterAddress") ?? "https://auth.launcher.example/router"; }

        /// <summary>
        /// Must run before any of the CDN getters below; until then they build on an empty string
        /// and yield paths that start with a slash.
        /// </summary>
        public void SetCDNAddress(string cdnAddress) { this._cdnAddress = cdnAddress; }
        public string GetCDNAddress() { return this._cdnAddress; }

        public string GetBuildConfiguration() { return "Shipping"; }
        /// <summary>
        /// Resolves to Software\&lt;company name&gt;\&lt;app name&gt;. Every registry read in this
        /// class uses this key, so renaming either constant moves where all settings are looked up.
        /// </summary>
        public string GetGameAppRegistryKeyPath() { return @"Software\" + this.GetCompanyName() + @"\" + this.GetGameAppName(); }
        public string GetGameLauncherName() { return @"StellaFantasyLauncher"; }
        public string GetGameLauncherUpdaterName() { return @"StellaFantasyLauncherUpdater"; }
        public string GetGameClientProcessName() { return @"ELBEVEL"; }
        public string GetGameLauncherManifestFileName() { return "IxvaNiaManifest.xml"; }
        public string GetGameLauncherUpdaterManifestFileName() { return "IxvaNiaUpdaterManifest.xml"; }
        public string GetGameClientManifestFileName() { return "ELBEVELGameClientManifest.xml"; }

        public string GetGameAppInstallPath() { return ELBEVELUtilRegistry.GetRegistryValue<string>(GetGameAppRegistryKeyPath(), "InstallPath"); }
        public ETESLanguageType GetGameAppLanguage()
        {
            var getLanguageString = ELBEVELUtilRegistry.GetRegistryValue<string>(GetGameAppRegistryKeyPath(), "Language");
            // A missing or empty registry value maps to None; any other text is left to
            // GetStringAsEnum to convert.
            if (getLanguageString == null || getLanguageString == string.Empty)
                return ETESLanguageType.None;

            return getLanguageString.GetStringAsEnum<ETESLanguageType>();
        }
        /// <summary>
        /// Client files go in the ELBEVELGame subfolder of the install path and updater files in
        /// LauncherUpdater, so both follow wherever the registry's install path points.
        /// </summary>
        public string GetGameClientInstallPath() { return this.GetGameAppInstallPath().SafeCombine("ELBEVELGame"); }
        public string GetGameLauncherUpdaterInstallPath() { return this.GetGameAppInstallPath().SafeCombine("LauncherUpdater"); }
        /// <summary>
        /// Depends on the process working directory at call time, not on the install path, so
        /// changing the current directory moves where downloads land.
        /// </summary>
        public string GetIntermediateDownloadDir() { return Directory.GetCurrentDirectory().SafeCombine("Downloads"); }
        public string CombineGameLauncherUpdaterFileNameFromGameAppInstallPath(string fileName) { return this.GetGameLauncherUpdaterInstallPath().SafeCombine(fileName); }
        public string CombineGameLauncherFileNameFromGameAppInstallPath(string fileName) { return this.GetGameAppInstallPath().SafeCombine(fileName); }
        public string CombineGameClientFileNameFromGameAppInstallPath(string fileName) { return this.GetGameClientInstallPath().SafeCombine(fileName); }

        /// <summary>
        /// Despite the URL naming, these three return local file paths: the manifest file name
        /// inside the Downloads folder under the working directory.
        /// </summary>
        public string GetLatestGameLauncherManifestInstallURL() { return GetIntermediateDownloadDir().SafeCombine(GetGameLauncherManifestFileName()); }
        public string GetLatestGameLauncherUpdaterManifestInstallURL() { return GetIntermediateDownloadDir().SafeCombine(GetGameLauncherUpdaterManifestFileName()); }
        public string GetLatestGameClientManifestInstallURL() { return GetIntermediateDownloadDir().SafeCombine(GetGameClientManifestFileName()); }

        public string GetGameLauncherFullFileName() { return this.GetGameAppInstallPath().SafeCombine(GetGameLauncherName() + ".exe"); }
        public string GetGameLauncherUpdaterInstalledFileName() { return this.GetGameLauncherUpdaterInstallPath().SafeCombine(GetGameLauncherUpdaterName() + ".exe"); }
        public string GetStartGameClientFileName() { return this.GetGameClientInstallPath().SafeCombine("ELBEVEL.exe"); }

        /// <summary>
        /// Worked example: after SetCDNAddress("X"), the client path is X/&lt;app
        /// name&gt;/GameClientFiles, and the client manifest URL adds
        /// /ELBEVELGameClientManifest.xml to that.
        /// </summary>
        public string GetCDNGameAppRootDirectoryName() { return $"{this.GetCDNAddress()}/{GetGameAppName()}"; }
        public string GetCDNGameClientFilePath() { return $"{this.GetCDNGameAppRootDirectoryName()}/GameClientFiles"; }
        public string GetCDNGameLauncherFilePath() { return $"{this.GetCDNGameAppRootDirectoryName()}/GameLauncherFiles"; }
        public string GetCDNGameLauncherUpdaterFilePath() { return $"{this.GetCDNGameAppRootDirectoryName()}/GameLauncherUpdaterFiles"; }
        /// <summary>
        /// Joins with a literal slash rather than a path combiner, since these are URL segments,
        /// and appends the file name as given.
        /// </summary>
        public string CombineGameLauncherUpdaterFileNameFromCDNAddress(string fileName) { return this.GetCDNGameLauncherUpdaterFilePath() + "/" + fileName; }
        public string CombineGameLauncherFileNameFromCDNAddress(string fileName) { return this.GetCDNGameLauncherFilePath() + "/" + fileName; }
        public string CombineGameClientFileNameFromCDNAddress(string fileName) { return this.GetCDNGameClientFilePath() + "/" + fileName; }

        public string GetLatestGameClientManifestDownloadURL() { return $"{this.GetCDNGameClientFilePath()}/{this.GetGameClientManifestFileName()}"; }
        public string GetLatestGameLauncherManifestDownloadURL() { return $"{this.GetCDNGameLauncherFilePath()}/{this.GetGameLauncherManifestFileName()}"; }
        public string GetLatestGameLauncherUpdaterManifestDownloadURL() { return $"{this.GetCDNGameLauncherUpdaterFilePath()}/{this.GetGameLauncherUpdaterManifestFileName()}"; }

        /// <summary>
        /// Starts empty and changes only through SetCDNAddress.
        /// </summary>
        private string _cdnAddress = String.Empty;
    }
}
