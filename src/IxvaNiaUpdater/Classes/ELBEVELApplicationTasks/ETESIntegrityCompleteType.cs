/*
 * Overall integrity verdict for a check, either intact or not.
 */
namespace IxvaNiaUpdater.Classes.ELBEVELApplicationTasks
{
    public enum ETESIntegrityCompleteType
    {
        None = 0,
        Integrity,
        NotIntegrity,

        Max
    }
}
