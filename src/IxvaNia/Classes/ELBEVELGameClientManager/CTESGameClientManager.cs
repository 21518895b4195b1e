/*
 * Holds the launcher's game-client state and the steps that read the manifest and start or focus
 * the game. ParseGameClientManifest fills the latest file list that the checking task scans, and
 * that task stores its result back through SetShouldUpdateGameClientFileInfos.
 * StartGameClientWithFileVerification sets the running flag, minimizes the main form and switches
 * to the manifest task; the flag then suppresses progress UI in the checking task. Once launching
 * is enabled, StartGameClient either focuses an existing game window or starts the configured
 * executable with CDN, auth and login arguments, then exits the launcher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Diagnostics;

using DraroVia;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELUtilities;
using DraroVia.ELBEVELWindowsForm;
using IxvaNia.Classes.ELBEVELApplicationTasks;
using IxvaNia.Classes.ELBEVELConfiguration;
using IxvaNia.Classes.ELBEVELNetwork;

namespace IxvaNia.Classes.ELBEVELGameClientManager
{
    /// <summary>
    /// The getters hand out the manager's own list objects, so changes made through them change the
    /// manager's state.
    /// </summary>
    class CTESGameClientManager : DraroVia.CTESGenericSingleton<CTESGameClientManager>
    {
        /// <summary>
        /// Filled by ParseGameClientManifest and returned as the same object by
        /// GetLatestGameClientFileInfos.
        /// </summary>
        private List<FTESGameClientFileInfo> _latestGameClientFileInfos = new List<FTESGameClientFileInfo>();
        /// <summary>
        /// Replaced, not copied, by SetShouldUpdateGameClientFileInfos.
        /// </summary>
        private List<FTESGameClientFileInfo> _shouldUpdateGameClientFileInfos = new List<FTESGameClientFileInfo>();

        /// <summary>
        /// Gates StartGameClient: while this is false, that method does nothing.
        /// </summary>
        private bool _isExecutableGameClient = false;

        /// <summary>
        /// Set to true by StartGameClientWithFileVerification, which uses it to ignore repeated
        /// calls; the checking task reads it to skip progress UI.
        /// </summary>
        private bool _isRunningGameClient = false;
        /// <summary>
        /// When true, the checking task treats files that still need updating as fatal and exits
        /// instead of starting another update.
        /// </summary>
        private bool _isAlreadyCheckedOnce = false;

        public bool IsRunningGameClient
        {
            get => _isRunningGameClient;
            set => _isRunningGameClient = value;
        }

        public bool IsAlreadyCheckedOnce
        {
            get => _isAlreadyCheckedOnce;
            set => _isAlreadyCheckedOnce = value;
        }

        public void InitializeManager()
        {
        }

        /// <summary>
        /// Clears both lists in place. Anyone holding them through the getters also sees them
        /// emptied, including a list handed in from the checking task.
        /// </summary>
        public void FinalizeManager()
        {
            _latestGameClientFileInfos.Clear();
            _shouldUpdateGameClientFileInfos.Clear();
        }

        /// <summary>
        /// Switches which of the two main-form buttons is shown, using localized text, and records
        /// the flag after the UI change.
        /// </summary>
        public void SetExecutableGameClient(bool isExecutableGameClient)
        {
            if (isExecutableGameClient == true)
            {
                String stringExecuteGame = DraroVia.CTESGenericSingleton<CTESLocalizationManager>.Instance.GetGlobalString((int)ETESLocalization_GlobalIndex.ExecuteGame);
                DraroVia.CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetExecuteGameButton(stringExecuteGame, true);
                DraroVia.CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetPatchInProgressButton("", false);
            }
            else
            {
                String stringPatchInProgress = DraroVia.CTESGenericSingleton<CTESLocalizationManager>.Instance.GetGlobalString((int)ETESLocalization_GlobalIndex.PatchInProgress);

                DraroVia.CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetExecuteGameButton("", false);
                DraroVia.CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetPatchInProgressButton(stringPatchInProgress, true);
            }

            _isExecutableGameClient = isExecutableGameClient;
        }

        /// <summary>
        /// Returns false when the file is missing, has no ManifestDatas root, or any entry fails to
        /// read; otherwise returns true.
        /// </summary>
        public bool ParseGameClientManifest(String manifestFilename)
        {
            if (File.Exists(manifestFilename) == false)
            {
                return false;
            }

            try
            {
                XmlDocument manifestDocument = new XmlDocument();
                // With no resolver, loading does not fetch external resources such as DTDs or
                // external entities.
                manifestDocument.XmlResolver = null;
                manifestDocument.Load(manifestFilename);

                XmlNode rootNode = manifestDocument.SelectSingleNode("ManifestDatas");
                if (rootNode == null)
                {
                    return false;
                }

                XmlNodeList manifestNodes = rootNode.ChildNodes;

                // The old entries are cleared only after the root is found, so a manifest without
                // the root keeps the previous list. A failure partway through the loop leaves a
                // partial list.
                _latestGameClientFileInfos.Clear();

                for (Int32 i = 0; i < manifestNodes.Count; ++i)
                {
                    XmlNode manifestNode = manifestNodes[i];

                    // A child without a FileName, FileHash or FileBytes attribute throws, and so
                    // does a comment or text node, whose Attributes is null; the catch below turns
                    // either into a failed parse.
                    String relativeFileName = manifestNode.Attributes["FileName"].Value;
                    // For example, FileName "Bin/Game.exe" keeps that text as _filePath and stores
                    // "Game.exe" as _fileName.
                    String fileName = Path.GetFileName(relativeFileName);

                    FTESGameClientFileInfo gameClientFileInfo = new FTESGameClientFileInfo();
                    gameClientFileInfo._fileName = fileName;
                    gameClientFileInfo._filePath = relativeFileName;
                    gameClientFileInfo._fileHash = manifestNode.Attributes["FileHash"].Value;
                    gameClientFileInfo._fileBytes = Convert.ToDouble(manifestNode.Attributes["FileBytes"].Value);

                    _latestGameClientFileInfos.Add(gameClientFileInfo);
                }

                // The manifest file is deleted only after every entry has parsed; on any failure
                // it stays on disk.
                File.Delete(manifestFilename);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public List<FTESGameClientFileInfo> GetLatestGameClientFileInfos()
        {
            return _latestGameClientFileInfos;
        }

        public void SetShouldUpdateGameClientFileInfos(List<FTESGameClientFileInfo> shouldUpdateGameClientFileInfos)
        {
            _shouldUpdateGameClientFileInfos = shouldUpdateGameClientFileInfos;
        }

        public List<FTESGameClientFileInfo> GetShouldUpdateGameClientFileInfos()
        {
            return _shouldUpdateGameClientFileInfos;
        }

        /// <summary>
        /// True when at least one process carries the configured client process name.
        /// </summary>
        public bool IsAlreadyGameRunning()
        {
            String gameClientProcessName = CTESGenericSingleton<CTESConfigurationManager>.Instance.GetGameClientProcessName();
            Process[] runningGameProcesses = CTESUtilProcess.GetProcessesByName(gameClientProcessName);

            return runningGameProcesses.Length > 0;
        }

        /// <summary>
        /// Picks a process whose name starts with the client name but equals neither the client
        /// name nor the launcher's own name. If several match, the last one enumerated wins. For
        /// example, with client name Game, a process named GameWin is picked while Game itself is
        /// skipped.
        /// </summary>
        public void FocusOnRunningGameProcess()
        {
            String gameClientProcessName = CTESGenericSingleton<CTESConfigurationManager>.Instance.GetGameClientProcessName();
            String gameLauncherProcessName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);

            try
            {
                Process foundSameProcess = null;

                Process[] activeProcesses = System.Diagnostics.Process.GetProcesses();
                foreach (Process activeProcess in activeProcesses)
                {
                    String processName = activeProcess.ProcessName;

                    Boolean isStartedWithGameClientName = processName.StartsWith(gameClientProcessName);
                    Boolean isNotGameLauncherName = (processName.CompareTo(gameLauncherProcessName) != 0);
                    Boolean isNotGameClientName = (processName.CompareTo(gameClientProcessName) != 0);

                    if (isStartedWithGameClientName && isNotGameLauncherName && isNotGameClientName)
                    {
                        foundSameProcess = activeProcess;
                    }
                }

                if (null != foundSameProcess)
                {
                    // Restores, raises and focuses that process's main window through the native
                    // calls wrapped by ELBEVELUtilExtern.
                    ELBEVELUtilExtern.ShowWindowAsync(foundSameProcess.MainWindowHandle, ETESShowWindowType.Show);
                    ELBEVELUtilExtern.BringWindowToTop(foundSameProcess.MainWindowHandle);
                    ELBEVELUtilExtern.SetForegroundWindow(foundSameProcess.MainWindowHandle);
                }
            }
            catch (Exception error)
            {
                // Any failure while enumerating or activating processes is shown, and the launcher
                // exits when the dialog returns OK.
                DialogResult messageResult = MessageBox.Show(error.ToString());
                if (messageResult == DialogResult.OK)
                {
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Does nothing until SetExecutableGameClient(true) has been called; after that it either
        /// focuses the running game or starts a new one.
        /// </summary>
        public void StartGameClient()
        {
            try
            {
                if (true == _isExecutableGameClient)
                {
                    if (IsAlreadyGameRunning() == true)
                    {
                        FocusOnRunningGameProcess();
                    }
                    else
                    {
                        String startGameClientFileName = CTESGenericSingleton<CTESConfigurationManager>.Instance.GetStartGameClientFileName();
                        // An empty start file name is reported and ends the launcher instead of
                        // launching anything.
                        if (String.Empty == startGameClientFileName)
                        {
                            String descriptionString = "실행할 파일이 없습니다. FileName : " + startGameClientFileName;

                            DialogResult messageResult = MessageBox.Show(descriptionString);
                            if (messageResult == DialogResult.OK)
                            {
                                Application.Exit();
                            }

                            return;
                        }

                        // Builds the argument line from the network manager's current CDN, auth
                        // and login addresses, each wrapped in single quotes, followed by the
                        // core-usage switch.
                        StringBuilder commandOptionStringBuilder = new StringBuilder();
                        ELBEVELUtils.AppendEndBlank(commandOptionStringBuilder, "-CDN='" + CTESGenericSingleton<CTESNetworkManager>.Instance.GetRemoteCDNAddress() + "'");
                        ELBEVELUtils.AppendEndBlank(commandOptionStringBuilder, "-Auth='" + CTESGenericSingleton<CTESNetworkManager>.Instance.GetRemoteAuthAddress() + "'");
                        ELBEVELUtils.AppendEndBlank(commandOptionStringBuilder, "-Login='" + CTESGenericSingleton<CTESNetworkManager>.Instance.GetRemoteLoginAddress() + "'");
                        ELBEVELUtils.AppendFinish(commandOptionStringBuilder, "-USEALLAVAILABLECORES"); // @DESC : cpu core만큼 사용
                        CTESUtilProcess.SafeExecuteProcess(startGameClientFileName, commandOptionStringBuilder);
                    }

                    // The launcher exits after either the focus path or the launch path.
                    Application.Exit();
                }
            }
            catch (Exception error)
            {
                DialogResult messageResult = MessageBox.Show(error.ToString());
                if (messageResult == DialogResult.OK)
                {
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Guards against repeated requests: the first call sets the flag, and later calls return
        /// at once while it stays set.
        /// </summary>
        public void StartGameClientWithFileVerification()
        {
            if (_isRunningGameClient == true)
            {
                return;
            }

            _isRunningGameClient = true;

            DraroVia.CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().WindowState = FormWindowState.Minimized;
            // Starts the manifest-and-check chain with the form already minimized; because the
            // flag is set, the checking task shows no progress.
            DraroVia.CTESGenericSingleton<CTESApplicationTaskManager>.Instance.ChangeTask(ETESApplicationTaskType.CheckingGameClientManifest);
        }
    }
}
