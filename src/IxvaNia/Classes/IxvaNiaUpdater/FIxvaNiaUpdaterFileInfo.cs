/*
 * Describes one updater file. Its _filePath and _fileBytes feed the updater downloads.
 */
namespace IxvaNia.Classes.IxvaNiaUpdater
{
    public struct FIxvaNiaUpdaterFileInfo
    {
        public string _fileName;
        public string _filePath;
        public string _fileHash;
        public double _fileBytes;
    }
}
