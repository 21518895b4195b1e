/*
 * Describes one game client file. Its _filePath and _fileBytes feed the update downloads.
 */
namespace IxvaNia.Classes.ELBEVELGameClientManager
{
    public struct FTESGameClientFileInfo
    {
        public string _fileName;
        public string _filePath;
        public string _fileHash;
        public double _fileBytes;
    }
}
