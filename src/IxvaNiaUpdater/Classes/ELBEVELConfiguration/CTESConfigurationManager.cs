#region Using Directives

using System;
using System.Security.Cryptography;
using DraroVia;
using System.Windows.Forms;
using Newtonsoft.Json;
using DraroVia.ELBEVELComponents;

#endregion

namespace IxvaNiaUpdater.Classes.ELBEVELConfiguration
{
    class CTESConfigurationManager : CTESGenericSingleton<CTESConfigurationManager>
    {
        #region Fields
        
        /// <summary>
        /// Built together with the manager and never reassigned in this class, so every method
        /// below works on this same component.
        /// </summary>
        private CTESConfigurationComponent                                                 _configurationComponent        = new CTESConfigurationComponent();

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Empty, because the field initializer has already created the component.
        /// </summary>
        public CTESConfigurationManager() { }

        ~CTESConfigurationManager() { }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the component; with a null reference the call does nothing.
        /// </summary>
        public void InitializeManager()
        {
            if (_configurationComponent != null)
            {
                _configurationComponent.InitializeComponent();
            }
        }

        /// <summary>
        /// Stops the component under the same null guard as InitializeManager.
        /// </summary>
        public void FinalizeManager()
        {
            if (_configurationComponent != null)
            {
                _configurationComponent.FinalizeComponent();
            }
        }

        /// <summary>
        /// Forwards the address unchanged; with no component the value is dropped.
        /// </summary>
        public void SetCDNAddress(String cdnAddress)
        {
            if (_configurationComponent != null)
            {
                _configurationComponent.SetCDNAddress(cdnAddress);
            }
        }

        public DraroVia.ELBEVELLocalization.ETESLanguageType GetGameAppLanguage()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetGameAppLanguage();
            }

            // Fallback when there is no component, kept apart from any real language value.
            return DraroVia.ELBEVELLocalization.ETESLanguageType.None;
        }

        public String GetIntermediateDownloadDir()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetIntermediateDownloadDir();
            }

            return String.Empty;
        }

        public String GetLatestGameLauncherManifestDownloadURL()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetLatestGameLauncherManifestDownloadURL();
            }

            return String.Empty;
        }

        public String GetLatestGameLauncherManifestInstallURL()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetLatestGameLauncherManifestInstallURL();
            }

            return String.Empty;
        }

        public String GetGameLauncherFullFileName()
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.GetGameLauncherFullFileName();
            }

            return String.Empty;
        }

        /// <summary>
        /// Forwards fileName as given; with no component the result is String.Empty, not null, so
        /// callers should test for an empty string.
        /// </summary>
        public String CombineGameLauncherFileNameFromCDNAddress(String fileName)
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.CombineGameLauncherFileNameFromCDNAddress(fileName);
            }

            return String.Empty;
        }

        /// <summary>
        /// Same forwarding and empty-string fallback as the CDN variant, but the name is combined
        /// from the install path.
        /// </summary>
        public String CombineGameLauncherFileNameFromGameAppInstallPath(String fileName)
        {
            if (_configurationComponent != null)
            {
                return _configurationComponent.CombineGameLauncherFileNameFromGameAppInstallPath(fileName);
            }

            return String.Empty;
        }

        #endregion
    }
}
