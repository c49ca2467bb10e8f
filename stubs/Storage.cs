// Stand-in for the XNA 3.1 memory unit (Microsoft.Xna.Framework.Storage): the device is always
// connected and a container is a real folder, <root>/<title>, where root is PEARLMANIA_SAVE_DIR
// when set, else the user's local data folder /PearlMania.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            string root = Environment.GetEnvironmentVariable("PEARLMANIA_SAVE_DIR");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                    Environment.SpecialFolderOption.DoNotVerify), "PearlMania");
            string path = Path.GetFullPath(Path.Combine(root, titleName));
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    /// <summary>
    /// Files are written straight into Path, so Dispose has nothing to commit.
    /// </summary>
    public class StorageContainer : IDisposable
    {
        string path;

        internal StorageContainer(string path)
        {
            this.path = path;
        }

        public string Path
        {
            get { return path; }
        }

        public void Dispose()
        {
        }
    }
}
