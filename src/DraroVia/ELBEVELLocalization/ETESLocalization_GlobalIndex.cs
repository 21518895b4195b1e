/*
 * Names three global localization ids with the values 8000 to 8002.
 */
namespace DraroVia.ELBEVELLocalization
{
    public enum ETESLocalization_GlobalIndex
    {
        FilesCheckingEssentialUpdateFail = 8000,
        ExecuteGame = 8001,
        PatchInProgress = 8002,
    }
}
