/*
 * Runs the updater as a chain of tasks driven by CTESApplicationTaskManager. Each task's BeginTask
 * clears the main form's progress and, when its work is done, calls ChangeTask to start the next
 * task. The chain reads the CDN command value, then downloads and parses the manifest, then checks
 * the integrity of every listed launcher file. It ends with either the update task or the start of
 * the game launcher. Shared state lives in the singleton managers: the CDN address sits in
 * configuration, while the parsed file list, the update list and the checked-once flag sit in
 * CIxvaNiaManager. Failures show a message box and exit the application when it returns OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Windows.Forms;

using IxvaNiaUpdater.Classes.ELBEVELConfiguration;
using IxvaNiaUpdater.Classes.IxvaNia;
using IxvaNiaUpdater.Classes.ELBEVELNetwork;

using DraroVia;
using DraroVia.ELBEVELComponents;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELUtilities;
using DraroVia.ELBEVELWindowsForm;

namespace IxvaNiaUpdater.Classes.ELBEVELApplicationTasks
{
    /// <summary>
    /// The manager creates each task fresh, starts it once with BeginTask and closes it with
    /// EndTask before the next task begins.
    /// </summary>
    public abstract class CTESApplicationTaskBase
    {
        // 생성자
        protected CTESApplicationTaskBase()
        {

        }

        // Public => System
        public abstract void BeginTask();

        public abstract void EndTask();
    }

    // Checking Router
    internal class CTESApplicationTaskCheckingRouterInfo : CTESApplicationTaskBase
    {
        // Public => CTESApplicationTaskBase override
        public override void BeginTask()
        {
            // Reset progress bar
            CTESWFMain wndForm = CTESWindowsFormManager.Instance.GetForm<CTESWFMain>();
            // Every task clears the form and then passes its own fixed value to
            // SetProgressMainContext.
            wndForm.ResetAll();
            wndForm.SetProgressMainContext(2000);

            // CDN
            string cdnRouterAddress = CTESCommandManager.Instance.GetCommandValue("CDN");
            // An empty CDN value stops the chain here. No next task is started, and the
            // application exits only if the message box returns OK.
            if (string.Empty == cdnRouterAddress)
            {
                string panicMessage = CTESLocalizationManager.Instance.GetGlobalString(ELBEVELLocaleString.ETESWindowString.ETESWindowString_Panic_CDNIsEmpty);
                if (DialogResult.OK == MessageBox.Show(panicMessage))
                {
                    Application.Exit();
                }
            }
            else
            {
                // Router Information
                CTESNetworkManager.Instance.SetRemoteRouterInfos(cdnRouterAddress, "", "");
                // The address is stored in both the network manager, with empty remaining router
                // fields, and the configuration manager before the chain moves on.
                CTESConfigurationManager.Instance.SetCDNAddress(cdnRouterAddress);

                // Next Task
                CTESApplicationTaskManager.Instance.ChangeTask(ETESApplicationTaskType.CheckingGameLauncherManifest);
            }
        }

        public override void EndTask()
        {

        }
    }

    // Checking Manifest
    internal class CTESApplicationTaskCheckingManifest : CTESApplicationTaskBase
    {
        // Public => CTESApplicationTaskBase override
        public override void BeginTask()
        {
            // Reset progress bar
            CTESWFMain wndForm = CTESWindowsFormManager.Instance.GetForm<CTESWFMain>();
            wndForm.ResetAll();
            wndForm.SetProgressMainContext(3000);

            // Attribute
            FTESDownloadAttribute downloadAttribute = new FTESDownloadAttribute();
            downloadAttribute._downloadURL = CTESConfigurationManager.Instance.GetLatestGameLauncherManifestDownloadURL();
            // The install path is where the manifest lands, and it is later handed to the parser
            // as the file to read.
            downloadAttribute._installURL = CTESConfigurationManager.Instance.GetLatestGameLauncherManifestInstallURL();

            // DownloadFile
            CTESNetworkManager.Instance.StartDownloadFile(downloadAttribute, (FTESDownloadCompleteData downloadCompleteData) =>
            {
                // Success is signalled by an empty error message rather than by a flag.
                if (string.Empty == downloadCompleteData._errorMessage)
                {
                    // The flag is cleared before each fresh manifest is parsed, so a following
                    // check that finds missing files takes the update path instead of the restart
                    // message.
                    CIxvaNiaManager.Instance.IsAlreadyCheckedOnce = false;

                    // 매니페스트 파일로 해당 데이터 다운로드 파일 리스트 작성
                    CIxvaNiaManager.Instance.ParseGameLauncherManifest(downloadAttribute._installURL);
                    CTESApplicationTaskManager.Instance.ChangeTask(ETESApplicationTaskType.CheckingGameLauncher);
                }
                else
                {
                    if (DialogResult.OK == MessageBox.Show(downloadCompleteData._errorMessage))
                    {
                        Application.Exit();
                    }
                }
            });
        }

        public override void EndTask()
        {

        }
    }

    // Checking Latest GameLauncher
    internal class CTESApplicationTaskCheckingGameLauncher : CTESApplicationTaskBase
    {
        // Public => CTESApplicationTaskBase override
        public override void BeginTask()
        {
            // Reset progress bar
            CTESWFMain wndForm = CTESWindowsFormManager.Instance.GetForm<CTESWFMain>();
            wndForm.ResetAll();
            wndForm.SetProgressMainContext(4000);

            // The callback receives the files that are missing or whose hash differs, and it runs
            // on a thread-pool thread after the background check finishes.
            StartCheckingIntegrity((List<FIxvaNiaFileInfo> gameLauncherUpdateFileInfos) =>
            {
                // 체크 완료 후 파일이 존재 하지 않는 경우
                if (gameLauncherUpdateFileInfos.Count > 0)
                {
                    // 이미 최초 패치 한 번 체크한 경우
                    if (CIxvaNiaManager.Instance.IsAlreadyCheckedOnce)
                    {
                        // 에러 메시지 출력 후 프로그램 종료
                        string panicMessage = CTESLocalizationManager.Instance.GetGlobalString(ELBEVELLocaleString.ETESWindowString.ETESWindowString_Information_PleaseRestartAfterDownloadComplete);
                        // When the flag is set, a non-empty list ends the chain here with the
                        // restart message instead of updating again.
                        if (DialogResult.OK == MessageBox.Show(panicMessage))
                        {
                            Application.Exit();
                        }
                    }
                    // 최초 패치 하지 않은 경우
                    else
                    {
                        // The list object is handed over as is, and the update task reads it from
                        // CIxvaNiaManager.
                        CIxvaNiaManager.Instance.SetShouldUpdateGameLauncherFileInfos(gameLauncherUpdateFileInfos);
                        CTESApplicationTaskManager.Instance.ChangeTask(ETESApplicationTaskType.UpdateGameLauncher);
                    }
                }
                // 체크 완료 후 파일이 모두 존재 하는 경우
                else
                {
                    // An empty list, which includes a manifest with no entries, means there is
                    // nothing to update.
                    CTESApplicationTaskManager.Instance.ChangeTask(ETESApplicationTaskType.ExecuteGameLauncher);
                }
            }
            );
        }

        public override void EndTask()
        {

        }

        // Method
        private void StartCheckingIntegrity(Action<List<FIxvaNiaFileInfo>> onFinishAction)
        {
            // Task
            Task.Run(() =>
            {
                // Task.Run moves the work off the calling thread. Because DoCheckingIntegrityAsync
                // is async void, StartCheckingIntegrity returns without waiting, and the result
                // arrives only through onFinishAction.
                DoCheckingIntegrityAsync(onFinishAction);
            });
        }
        /// <summary>
        /// Starts one check task per manifest entry all at once, then awaits them in completion
        /// order. It collects the entries that are missing or mismatched and advances the progress
        /// bar for each finished file.
        /// </summary>
        private async void DoCheckingIntegrityAsync(Action<List<FIxvaNiaFileInfo>> onNextAction)
        {
            // 비교 대상 리스트
            List<FIxvaNiaFileInfo> latestGameLauncherFileInfos = CIxvaNiaManager.Instance.GetLatestGameLauncherFileInfos();
            // 업데이트 필요 리스트
            List<FIxvaNiaFileInfo> gameLauncherUpdateFileInfos = new List<FIxvaNiaFileInfo>();

            // 파일 개수 만큼 Task Queues
            Dictionary<Task<ETESFileIntegrityState>, FTESIntegrityCheckFileInfo> dicAllTasks = new Dictionary<Task<ETESFileIntegrityState>, FTESIntegrityCheckFileInfo>();

            // 개수 만큼 Integrity Task 추가
            int fileCount = latestGameLauncherFileInfos.Count;
            for (int iter = 0; iter < fileCount; iter++)
            {
                // 전송 파라미터 구성
                FTESIntegrityCheckFileInfo integrityCheckFileInfo = new FTESIntegrityCheckFileInfo();
                // The index ties each task back to its entry in latestGameLauncherFileInfos, since
                // tasks finish in any order.
                integrityCheckFileInfo._index = iter;
                // Manifest paths are relative, so configuration combines each one with the game
                // install path to get the file to check.
                integrityCheckFileInfo._filename = CTESConfigurationManager.Instance.CombineGameLauncherFileNameFromGameAppInstallPath(latestGameLauncherFileInfos[iter]._filePath);
                integrityCheckFileInfo._hash = latestGameLauncherFileInfos[iter]._fileHash;

                // Task
                Task<ETESFileIntegrityState> checkingIntegrityFileTask = CheckingIntegrityForGameLauncherFileAsync(integrityCheckFileInfo);
                // Task objects serve as dictionary keys, which works because every call returns
                // its own Task instance.
                dicAllTasks.Add(
                    key: checkingIntegrityFileTask,
                    value: integrityCheckFileInfo);
            }

            // 프로그레스 바 조건
            int currentCount = 0;
            int maximumCount = 0;

            // 파일 개수 만큼 대기
            List<Task<ETESFileIntegrityState>> allTasks = dicAllTasks.Keys.ToList();
            // Each pass awaits whichever remaining task finished first and removes it, so the loop
            // runs once per file. With no files it never runs, and an empty list is reported.
            while (allTasks.Any())
            {
                Task<ETESFileIntegrityState> finishedTask =
                    await Task.WhenAny(allTasks);

                // 예외처리 (컬렉션 변경 도중 호출이라 컬렉션에 없는 Task면 제거 후 다음 Task)
                if (!dicAllTasks.ContainsKey(finishedTask))
                {
                    // A finished task that is not in the dictionary is dropped without touching
                    // the progress or the update list.
                    allTasks.Remove(finishedTask);
                    continue;
                }

                // 인덱스 찾기
                int index = dicAllTasks[finishedTask]._index;

                // 종료 작업 체크
                ETESFileIntegrityState integrityState = await finishedTask;
                // Awaiting an already finished task returns its result at once, or rethrows its
                // exception.
                switch (integrityState)
                {
                    case ETESFileIntegrityState.NotExists:
                    case ETESFileIntegrityState.CheckSumError:
                        {
                            // Entries are added in completion order, so the update list need not
                            // follow manifest order.
                            gameLauncherUpdateFileInfos.Add(latestGameLauncherFileInfos[index]);
                        }
                        break;
                }

                // 프로그레스 바 갱신 조건
                maximumCount = fileCount;
                {
                    // The percentage counts this task as done, so with 4 files the bar shows 25,
                    // 50, 75 and then 100. The float cast avoids integer division, which would
                    // give 0 until the last file.
                    int val = (int)((float)(currentCount + 1) / maximumCount * 100f);

                    CTESWFMain wndForm = CTESWindowsFormManager.Instance.GetForm<CTESWFMain>();
                    // The sub context shows the full path of the checked file, shortened by
                    // ELBEVELUtilPath with a limit argument of 50.
                    wndForm.SetProgressSubContext(ELBEVELUtilPath.MakeShortPathByLongPath(dicAllTasks[finishedTask]._filename, 50));
                    wndForm.SetProgressBar(val);
                }

                allTasks.Remove(finishedTask);
                currentCount++;
            }

            // 딕셔너리 비우기
            dicAllTasks.Clear();

            // 온 마친 파일 리스트 전송
            ELBEVELUtils.SafeInvoke(onNextAction, gameLauncherUpdateFileInfos);
        }

        // Method : 게임 파일의 ( NotExists , CheckSum, Integrity ) 값 반환
        private async Task<ETESFileIntegrityState> CheckingIntegrityForGameLauncherFileAsync(FTESIntegrityCheckFileInfo integrityCheckFileInfo)
        {
            // 딜레이 : 실제 파일 복사를 보여주기 위해 인위적 딜레이 부여
            await Task.Delay(1);

            // 파일이 존재 하지 않는 경우
            if (false == File.Exists(integrityCheckFileInfo._filename))
            {
                // The delay above makes the existence check and hashing run as a continuation
                // after the method has first returned its Task.
                return ETESFileIntegrityState.NotExists;
            }

            // 파일이 존재 하는 경우
            string checkSum = ELBEVELUtilCryptography.ComputeHashByFilename(
                integrityCheckFileInfo._filename, ETESCryptographyType.SHA256);

            // The SHA256 string must compare equal to the manifest's FileHash value. Any nonzero
            // CompareTo result, including a difference only in letter case, marks the file for
            // update.
            if (0 != checkSum.CompareTo(integrityCheckFileInfo._hash))
            {
                return ETESFileIntegrityState.CheckSumError;
            }

            return ETESFileIntegrityState.Integrity;
        }
    }

    // Execute GameLauncher
    internal class CTESApplicationTaskExecuteGameLauncher : CTESApplicationTaskBase
    {
        // Public => CTESApplicationTaskBase override
        public override void BeginTask()
        {
            // Reset progress bar
            CTESWFMain wndForm = CTESWindowsFormManager.Instance.GetForm<CTESWFMain>();
            wndForm.ResetAll();
            wndForm.SetProgressMainContext(6000);

            // StartGameLauncher starts the launcher and exits this application, so no later task
            // is requested.
            CIxvaNiaManager.Instance.StartGameLauncher();
        }

        public override void EndTask()
        {

        }
    }

    // Manager
    internal class CTESApplicationTaskManager : CTESGenericSingleton<CTESApplicationTaskManager>
    {
        // Member variable
        ETESApplicationTaskType _currentApplicationTaskType;
        /// <summary>
        /// The running task is null before the first ChangeTask, after FinalizeManager and after a
        /// switch to None.
        /// </summary>
        CTESApplicationTaskBase _currentApplicationTaskBase;

        // Public => System
        public void InitializeManager()
        {
            _currentApplicationTaskType = ETESApplicationTaskType.None;
            _currentApplicationTaskBase = null;
        }

        public void FinalizeManager()
        {
            if (_currentApplicationTaskBase != null)
            {
                _currentApplicationTaskBase.EndTask();
                _currentApplicationTaskBase = null;
            }
        }

        // Change Task
        public void ChangeTask(ETESApplicationTaskType applicationTaskType)
        {
            // Can't same task
            if (applicationTaskType == _currentApplicationTaskType)
            {
                // A request for the task type already recorded is ignored, so asking for it again
                // does not restart it.
                return;
            }

            // End Previous Task ( null 가능 )
            if (_currentApplicationTaskBase != null)
            {
                // The previous task is ended and dropped before the next one is built, so at most
                // one task is live at a time.
                _currentApplicationTaskBase.EndTask();
                _currentApplicationTaskBase = null;
            }

            // Caching Task Type
            switch (applicationTaskType)
            {
                // None creates no task. The previous task has already ended, and the recorded type
                // stays unchanged because it is stored only when a task is created.
                case ETESApplicationTaskType.None:
                    break;

                // CheckingRouterInfo
                case ETESApplicationTaskType.CheckingRouterInfo:
                    {
                        _currentApplicationTaskBase = new CTESApplicationTaskCheckingRouterInfo();
                        break;
                    }

                // CheckingGameLauncherManifest
                case ETESApplicationTaskType.CheckingGameLauncherManifest:
                    {
                        _currentApplicationTaskBase = new CTESApplicationTaskCheckingManifest();
                        break;
                    }

                // CheckingGameLauncher
                case ETESApplicationTaskType.CheckingGameLauncher:
                    {
                        _currentApplicationTaskBase = new CTESApplicationTaskCheckingGameLauncher();
                        break;
                    }

                // UpdateGameLauncher
                case ETESApplicationTaskType.UpdateGameLauncher:
                    {
                        _currentApplicationTaskBase = new CTESApplicationTaskUpdateGameLauncher();
                        break;
                    }

                // ExecuteGameLauncher
                case ETESApplicationTaskType.ExecuteGameLauncher:
                    {
                        _currentApplicationTaskBase = new CTESApplicationTaskExecuteGameLauncher();
                        break;
                    }
            }

            // Begin Current Task
            if (_currentApplicationTaskBase != null)
            {
                // The type is stored before BeginTask because tasks such as router info call
                // ChangeTask from inside BeginTask. That nested call sees the new type, ends this
                // task and starts the next one before this call returns.
                _currentApplicationTaskType = applicationTaskType;
                _currentApplicationTaskBase.BeginTask();
            }
        }
    }
}
