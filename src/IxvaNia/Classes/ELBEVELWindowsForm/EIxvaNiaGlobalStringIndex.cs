/*
 * Assigns fixed integer values, 1000 through 1014 in declaration order, to named message keys.
 * Every value is explicit, so reordering members keeps the numbers, and a new member needs its own
 * unused number.
 */
namespace IxvaNia.Classes.ELBEVELWindowsForm
{
    public enum EIxvaNiaGlobalStringIndex
    {
        RemoteIsInMaintenance = 1000,
        InvalidGameLauncherRouterInfo = 1001,
        InvalidGameLauncherUpdaterManifest = 1002,
        NeedMoreUpdateAtGameLauncherUpdater = 1003,
        FailedOfExecutedGameLauncherUpdater = 1004,
        ProgressCheckingManifest = 1005,
        ProgressCheckedManifest = 1006,
        ProgressStartInstallGameClient = 1007,
        ProgressSuccessOfInstallGameClient = 1008,
        InstallConfirmCaption = 1009,
        InstallConfirmMessageFormat = 1010,
        NotFixedDriveName = 1011,
        NotReadyDrive = 1012,
        NotEnoughCapacityDriveName = 1013,
        ProgressLaunchGame = 1014,
    }
}
