/*
 * Asks the player to choose a storage device without blocking. The state object travels through
 * the async call to the callback, which reads the chosen device and loads options from it.
 */
using Microsoft.Xna.Framework.GamerServices;
using System;

namespace AldaTec.resistanceBlocks.Engine.Storage
{
    public class StorageBuilder
    {
        public StorageState currentStorageState;
        public void SelectStorageDevice()
        {
            currentStorageState = new StorageState();

            Guide.BeginShowStorageDeviceSelector(
                                    StorageCompletedCallback,
                                    currentStorageState);
                           
        }


        public void StorageCompletedCallback(IAsyncResult result)
        {
            currentStorageState = (StorageState)result.AsyncState;

            // end the async operation
            currentStorageState.Device = Guide.EndShowStorageDeviceSelector(result);

            // The check reads the builder held in GlobalObjects, not this instance, so options
            // load only when that builder's device is set and connected.
            if (Static.GlobalObjects.CurrentStorageBuilder.currentStorageState != null && Static.GlobalObjects.CurrentStorageBuilder.currentStorageState.Device != null && Static.GlobalObjects.CurrentStorageBuilder.currentStorageState.Device.IsConnected)
            {
                LoadGame.LoadOptions(Static.GlobalObjects.CurrentStorageBuilder.currentStorageState.Device);
            }
        }

     }
}
