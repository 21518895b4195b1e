/*
 * Identifies one file to verify by position, name and expected hash.
 */
namespace IxvaNiaUpdater.Classes.ELBEVELApplicationTasks
{
    internal struct FTESIntegrityCheckFileInfo
    {
        public int _index;
        public string _filename;
        public string _hash;
    }
}
