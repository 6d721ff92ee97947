/*
 * Holds the storage device the options menu checks and saves to.
 */
using Microsoft.Xna.Framework.Storage;

namespace AldaTec.resistanceBlocks.Engine.Storage
{
    public class StorageState
    {
        public StorageDevice Device;
    }
}
