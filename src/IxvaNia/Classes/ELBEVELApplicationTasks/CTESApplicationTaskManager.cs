/*
 * Runs the launcher's workflow one task at a time. ChangeTask ends the running task, creates a new
 * task object for the requested ETESApplicationTaskType, and calls its BeginTask. Tasks reach this
 * manager through CTESGenericSingleton<CTESApplicationTaskManager>.Instance and call ChangeTask
 * themselves when they finish, so control passes from task to task through this class. Call
 * InitializeManager before the first ChangeTask. FinalizeManager ends whatever task is still
 * active.
 */
using DraroVia;

using DraroVia.ELBEVELWindowsForm;
using DraroVia.ELBEVELWindowsForm.ELBEVELWindow;

using IxvaNia.Classes.ELBEVELConfiguration;
using IxvaNia.Classes.ELBEVELNetwork;

namespace IxvaNia.Classes.ELBEVELApplicationTasks
{
    internal class CTESApplicationTaskManager : CTESGenericSingleton<CTESApplicationTaskManager>
    {
        #region Private Field
        /// <summary>
        /// Type of the task that was last started. ChangeTask compares each request against it, so
        /// a request for the same type is ignored.
        /// </summary>
        private ETESApplicationTaskType _currentApplicationTaskType;
        /// <summary>
        /// The task that currently owns the workflow, or null when no task has been started or the
        /// last one was ended.
        /// </summary>
        private CTESApplicationTaskBase _currentApplicationTaskBase;
        #endregion

        #region Public Method
        public void InitializeManager()
        {
            _currentApplicationTaskType = ETESApplicationTaskType.None;
            _currentApplicationTaskBase = null;
        }

        /// <summary>
        /// Ends the active task and drops the reference. The recorded type is left as it was.
        /// </summary>
        public void FinalizeManager()
        {
            if (null != _currentApplicationTaskBase)
            {
                _currentApplicationTaskBase.EndTask();
                _currentApplicationTaskBase = null;
            }
        }

        public void ChangeTask(ETESApplicationTaskType applicationTaskType)
        {
            // A repeat request does not restart the running task. For example,
            // ChangeTask(UpdateGameClient) while UpdateGameClient is current returns without
            // ending anything.
            if (applicationTaskType == _currentApplicationTaskType)
                return;

            // The old task is ended before the new one is built, so its EndTask output, such as
            // progress text, appears before the new task's BeginTask output.
            if (null != _currentApplicationTaskBase)
            {
                _currentApplicationTaskBase.EndTask();
                _currentApplicationTaskBase = null;
            }

            switch (applicationTaskType)
            {
                case ETESApplicationTaskType.CheckingRouterInfo:
                    {
                        _currentApplicationTaskBase = new CTESApplicationTaskCheckingRouterInfo();
                    }
                    break;
                case ETESApplicationTaskType.CheckingGameLauncherUpdater:
                    {
                        _currentApplicationTaskBase = new CTESApplicationTaskCheckingGameLauncherUpdater();
                    }
                    break;
                case ETESApplicationTaskType.UpdateGameLauncherUpdater:
                    {
                        _currentApplicationTaskBase = new CTESApplicationTaskUpdateGameLauncherUpdater();
                    }
                    break;
                case ETESApplicationTaskType.CheckingGameClientManifest:
                    {
                        _currentApplicationTaskBase = new CTESApplicationTaskCheckingGameClientManifest();
                    }
                    break;
                case ETESApplicationTaskType.CheckingGameClient:
                    {
                        _currentApplicationTaskBase = new CTESApplicationTaskCheckingGameClient();
                    }
                    break;
                case ETESApplicationTaskType.InstallGameClient:
                    {
                        _currentApplicationTaskBase = new CTESApplicationTaskInstallGameClient();
                    }
                    break;
                case ETESApplicationTaskType.UpdateGameClient:
                    {
                        _currentApplicationTaskBase = new CTESApplicationTaskUpdateGameClient();
                    }
                    break;
                case ETESApplicationTaskType.ExecuteGameClient:
                    {
                        _currentApplicationTaskBase = new CTESApplicationTaskExecuteGameClient();
                    }
                    break;
                // None, CheckingGameClientDone and Max have no task class. By this point the
                // previous task has already been ended, no new one starts, and
                // _currentApplicationTaskType keeps its old value.
                default:
                    return;
            }

            if (null != _currentApplicationTaskBase)
            {
                // The type is recorded before BeginTask, so any ChangeTask reached from inside
                // BeginTask compares against the new type.
                _currentApplicationTaskType = applicationTaskType;
                _currentApplicationTaskBase.BeginTask();
            }
        }
        #endregion
    }
}
