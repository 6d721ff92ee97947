// Stand-in for XNA's storage device (Microsoft.Xna.Framework.Storage): one always-connected
// device whose containers are folders under the user's local application data.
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
            return new StorageContainer(titleName);
        }
    }

    public class StorageContainer : IDisposable
    {
        public StorageContainer(string titleName)
        {
            Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create), titleName);
            Directory.CreateDirectory(Path);
        }

        public string Path { get; private set; }

        /// <summary>
        /// The folder the game runs from.
        /// </summary>
        public static string TitleLocation
        {
            get { return AppContext.BaseDirectory; }
        }

        public void Dispose()
        {
        }
    }
}
