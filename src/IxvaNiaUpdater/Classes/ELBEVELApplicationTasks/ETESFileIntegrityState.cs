/*
 * Result of checking one file: intact, missing, or hash mismatch.
 */
namespace IxvaNiaUpdater.Classes.ELBEVELApplicationTasks
{
    public enum ETESFileIntegrityState
    {
        None = 0,
        
        Integrity,
        NotExists,
        CheckSumError,

        Max
    }
}
