/*
 * Holds the launcher update state that the task chain shares: the file list parsed from the
 * downloaded manifest, the subset that failed the integrity check, and the checked-once flag.
 * ParseGameLauncherManifest fills the first list from the ManifestDatas XML and skips entries
 * whose relative path would leave the install folder. The task chain stores the second list
 * through SetShouldUpdateGameLauncherFileInfos, and StartGameLauncher ends the run by starting the
 * launcher and exiting. The process helpers look for other processes with the same name as this
 * one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using IxvaNiaUpdater.Classes.ELBEVELConfiguration;

using DraroVia;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELUtilities;
using DraroVia.ELBEVELWindowsForm;

namespace IxvaNiaUpdater.Classes.IxvaNia
{
    internal class CIxvaNiaManager : CTESGenericSingleton<CIxvaNiaManager>
    {
        // Member variable
        private List<FIxvaNiaFileInfo> _latestGameLauncherFileInfos
            = new List<FIxvaNiaFileInfo>();

        /// <summary>
        /// SetShouldUpdateGameLauncherFileInfos replaces this field wholesale, so it refers to the
        /// caller's list object rather than a copy.
        /// </summary>
        private List<FIxvaNiaFileInfo> _shouldUpdateGameLauncherFileInfos
            = new List<FIxvaNiaFileInfo>();

        private bool _isAlreadyCheckedOnce = false;

        // Get/Set variable
        public bool IsAlreadyCheckedOnce { get => _isAlreadyCheckedOnce; set => _isAlreadyCheckedOnce = value; }

        // Public => System
        public void InitializeManager()
        {

        }

        public void FinalizeManager()
        {

        }

        // Public => Game
        public bool ParseGameLauncherManifest(string manifestFilename)
        {
            // 파일 확인
            if (!File.Exists(manifestFilename))
            {
                return false;
            }

            // 안쪽 데이터 확인
            try
            {
                // Any load error, a missing attribute (whose indexer result is null) or a child
                // node with no attributes lands in the catch and returns false. Entries added
                // before the failure stay in the list.
                XmlDocument document = new XmlDocument();
                document.Load(manifestFilename);

                // Called on the document, this finds only a root element named ManifestDatas.
                XmlNode manifestDatasNode = document.SelectSingleNode("ManifestDatas");
                if (manifestDatasNode == null)
                {
                    return false;
                }

                XmlNodeList manifestChildrenNodeList = manifestDatasNode.ChildNodes;
                for (int iter = 0; iter < manifestChildrenNodeList.Count; ++iter)
                {
                    XmlNode manifestChildNode = manifestChildrenNodeList[iter];

                    string fileCompletePath = manifestChildNode.Attributes["FileName"].Value;

                    // 설치 폴더 밖을 가리키는 경로는 제외
                    if (!IsPathInsideInstallFolder(fileCompletePath))
                    {
                        continue;
                    }

                    string name = Path.GetFileName(fileCompletePath);

                    FIxvaNiaFileInfo item = new FIxvaNiaFileInfo();
                    item._fileName = name;
                    item._filePath = fileCompletePath;
                    item._fileHash = manifestChildNode.Attributes["FileHash"].Value;
                    item._fileBytes = manifestChildNode.Attributes["FileBytes"].Value;

                    // New entries are appended and nothing here clears the list, so parsing again
                    // adds to the earlier entries.
                    _latestGameLauncherFileInfos.Add(item);
                }

                // The manifest file is deleted only after every entry has been read, and on
                // failure it is left on disk.
                File.Delete(manifestFilename);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public List<FIxvaNiaFileInfo> GetLatestGameLauncherFileInfos()
        {
            return _latestGameLauncherFileInfos;
        }

        /// <summary>
        /// Walks the segments while keeping a depth count that must never drop below zero. For
        /// example, a/../b goes 1, 0, 1 and passes, while a/../../b reaches -1 at the second .. and
        /// fails. Rooted paths such as C:\x or \x fail at once. Trailing spaces are trimmed, so "..
        /// " counts as "..".
        /// </summary>
        private static bool IsPathInsideInstallFolder(string relativePath)
        {
            if (relativePath == null || Path.IsPathRooted(relativePath))
            {
                return false;
            }

            int depth = 0;
            foreach (string segment in relativePath.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar))
            {
                string trimmed = segment.TrimEnd(' ');
                if (trimmed == "..")
                {
                    if (--depth < 0)
                    {
                        return false;
                    }
                }
                else if (trimmed.Length > 0 && trimmed != ".")
                {
                    depth++;
                }
            }

            return true;
        }

        public void SetShouldUpdateGameLauncherFileInfos(List<FIxvaNiaFileInfo> shouldUpdateGameLauncherFileInfos)
        {
            _shouldUpdateGameLauncherFileInfos = shouldUpdateGameLauncherFileInfos;
        }

        public List<FIxvaNiaFileInfo> GetShouldUpdateGameLauncherFileInfos()
        {
            return _shouldUpdateGameLauncherFileInfos;
        }

        public bool IsAlreadyRunning()
        {
            // The count includes this process, so a result above one means another copy with the
            // same process name is running.
            return CTESUtilProcess.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1;
        }

        public void FocusOnRunningProcess()
        {
            try
            {
                Process currentProcess = Process.GetCurrentProcess();
                Process[] processes = CTESUtilProcess.GetProcessesByName(currentProcess.ProcessName);
                // Only the first other process found is shown and brought forward, and the loop
                // stops after it.
                foreach (Process targetProcess in processes)
                {
                    if (targetProcess.Id == currentProcess.Id)
                    {
                        continue;
                    }

                    ELBEVELUtilExtern.ShowWindowAsync(targetProcess.MainWindowHandle, ETESShowWindowType.Show);
                    ELBEVELUtilExtern.BringWindowToTop(targetProcess.MainWindowHandle);
                    ELBEVELUtilExtern.SetForegroundWindow(targetProcess.MainWindowHandle);
                    break;
                }
            }
            catch (Exception e)
            {
                // Any failure is shown as the exception text, and the application exits only if
                // the box returns OK.
                if (DialogResult.OK == MessageBox.Show(e.ToString()))
                {
                    Application.Exit();
                }
            }
        }

        public void StartGameLauncher()
        {
            try
            {
                string fileName = CTESConfigurationManager.Instance.GetGameLauncherFullFileName();
                StringBuilder arguments = new StringBuilder();

                ELBEVELUtils.AppendFinish(arguments, "-AlreadyGameLauncherUpdated");

                CTESUtilProcess.SafeExecuteProcess(fileName, arguments);

                // This application exits right after the launcher is started. If starting fails,
                // the exception text is shown instead.
                Application.Exit();
            }
            catch (Exception e)
            {
                if (DialogResult.OK == MessageBox.Show(e.ToString()))
                {
                    Application.Exit();
                }
            }
        }
    }
}
