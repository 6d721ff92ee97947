// Stand-in for XNA's Xbox LIVE services (Microsoft.Xna.Framework.GamerServices), which no
// desktop or registry provides. Nobody signs in, nothing is sold and the game stays in trial.
using System;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        /// <summary>
        /// XNA's trial simulation switch. The game is unpaid here, so it starts in trial;
        /// only a test may clear it.
        /// </summary>
        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>
        /// There is no marketplace: nothing is bought and the game stays in trial.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// There is one storage device, chosen at once; the callback runs before this returns.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            StorageSelectorResult result = new StorageSelectorResult(state);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((StorageSelectorResult)result).Device;
        }

        private class StorageSelectorResult : IAsyncResult
        {
            public readonly StorageDevice Device = new StorageDevice();
            private readonly object state;

            public StorageSelectorResult(object state)
            {
                this.state = state;
            }

            public object AsyncState { get { return state; } }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent;
    }

    public class GamerProfile
    {
    }

    public class SignedInGamer
    {
        public bool IsSignedInToLive;
        public GamerPrivileges Privileges = new GamerPrivileges();

        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }

    /// <summary>
    /// Nobody is signed in, so every player index answers null.
    /// </summary>
    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }
}
