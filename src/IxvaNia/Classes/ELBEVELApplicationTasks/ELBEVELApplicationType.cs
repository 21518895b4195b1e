/*
 * Enumerations naming the launcher's workflow steps and file-integrity results, plus a record for
 * integrity checks.
 */
namespace IxvaNia.Classes.ELBEVELApplicationTasks
{
    public enum ETESApplicationTaskType
    {
        /// <summary>
        /// ChangeTask builds no task for None, CheckingGameClientDone or Max.
        /// </summary>
        None,
        CheckingRouterInfo,
        CheckingGameLauncherUpdater,
        UpdateGameLauncherUpdater,
        CheckingGameClientManifest,
        CheckingGameClient,
        InstallGameClient,
        UpdateGameClient,
        ExecuteGameClient,
        CheckingGameClientDone,
        Max
    }

    public enum ETESIntegrityCompleteType
    {
        None,
        Integrity,
        NotIntegrity,
        Max
    }

    public enum ETESFileIntegrityState
    {
        None,
        Integrity,
        NotExists,
        CheckSumError,
        Target,
        Max
    }

    internal struct FTESIntegrityCheckFileInfo
    {
        public int _index;
        public string _filename;
        public string _hash;
    }
}
