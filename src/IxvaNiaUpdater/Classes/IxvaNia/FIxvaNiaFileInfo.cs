/*
 * Describes one file by name, path, hash and size text.
 */
namespace IxvaNiaUpdater.Classes.IxvaNia
{
    public struct FIxvaNiaFileInfo
    {
        public string _fileName;
        public string _filePath;
        public string _fileHash;
        public string _fileBytes;
    }
}
