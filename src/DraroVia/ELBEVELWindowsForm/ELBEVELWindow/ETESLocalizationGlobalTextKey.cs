/*
 * Gives five text keys the fixed integer ids 7000 through 7004.
 */
namespace DraroVia.ELBEVELWindowsForm.ELBEVELWindow
{
    public enum ETESLocalizationGlobalTextKey
    {
        UpdateGameClientFileStarted = 7000,
        UpdateGameClientFileEnded = 7001,
        DriveTypeIsNotFixed = 7002,
        DriveIsNotReady = 7003,
        DriveNotEnoughSpace = 7004,
    }
}
