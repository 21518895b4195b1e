/*
 * Stages of the updater's task sequence; UpdateGameLauncher returns to CheckingGameLauncher when
 * it succeeds.
 */
namespace IxvaNiaUpdater.Classes.ELBEVELApplicationTasks
{
    public enum ETESApplicationTaskType
    {
        None = 0,
        CheckingRouterInfo,
        CheckingGameLauncherManifest,
        CheckingGameLauncher,
        UpdateGameLauncher,
        ExecuteGameLauncher,

        Max
    }
}
