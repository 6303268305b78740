// Stand-in for the maker's common library (Dk.Zentevia.Tax.Common), which is not in the repository.
using System.IO;
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.Common.Io
{
    public interface IFileSystem
    {
        bool FileExists(string path);
        string ReadAllText(string path);
        void WriteAllText(string path, string text);
        void CreateDirectory(string path);
        XDocument LoadXDocFromFile(string path);
    }

    public class FileSystem : IFileSystem
    {
        public bool FileExists(string path) => !string.IsNullOrEmpty(path) && File.Exists(path);

        public string ReadAllText(string path) => File.ReadAllText(path);

        public void WriteAllText(string path, string text) => File.WriteAllText(path, text);

        public void CreateDirectory(string path) => Directory.CreateDirectory(path);

        public XDocument LoadXDocFromFile(string path) => XDocument.Load(path);
    }
}
