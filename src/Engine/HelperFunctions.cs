using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using AldaTec.resistanceBlocks.Static;
using System.Globalization;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;

using System.Linq;

namespace AldaTec.resistanceBlocks.Engine
{
    /// <summary>
    /// Static helpers that read and write shared state on GlobalObjects; none of them take locks,
    /// so call them from the game thread.
    /// </summary>
    public static class HelperFunctions
    {

        #region Other Functions

        /// <summary>
        /// The XNA Framework has a bug with the Viewport.TitleSafeArea property,
        /// so this is a workaround to get the proper value.  
        /// Replace calls of graphicsDevice.Viewport.TitleSafeArea with this method in your code.
        /// </summary>
        public static Vector2 ObserveTitleSafeArea()
        {
            // Returns only the size of the safe area; get its offset from ObserveTitleSafeX and
            // ObserveTitleSafeY.
            Viewport viewport = GlobalObjects.graphicsObject.GraphicsDevice.Viewport;
            return new Vector2(viewport.TitleSafeArea.Width, viewport.TitleSafeArea.Height);
        }

        /// <summary>
        /// The XNA Framework has a bug with the Viewport.TitleSafeArea X Coordinate property,
        /// so this is a workaround to get the proper value.  
        /// Replace calls of graphicsDevice.Viewport.TitleSafeArea.X with this method in your code.
        /// </summary>
        public static int ObserveTitleSafeX()
        {
            return GlobalObjects.graphicsObject.GraphicsDevice.Viewport.TitleSafeArea.X;
        }

        /// <summary>
        /// The XNA Framework has a bug with the Viewport.TitleSafeArea Y Coordinate property,
        /// so this is a workaround to get the proper value.  
        /// Replace calls of graphicsDevice.Viewport.TitleSafeArea.Y with this method in your code.
        /// </summary>
        /// <returns></returns>
        public static int ObserveTitleSafeY()
        {
            return GlobalObjects.graphicsObject.GraphicsDevice.Viewport.TitleSafeArea.Y;
        }

        /// <summary>
        /// The XNA Framework has a bug with the Viewport.TitleSafeArea property,
        /// so this is a workaround to get the area ignoring the title safe area. 
        /// Replace calls of graphicsDevice.Viewport.TitleSafeArea with this method in your code.
        /// </summary>
        public static Vector2 ObserveNonTitleSafeArea()
        {
            Viewport viewport = GlobalObjects.graphicsObject.GraphicsDevice.Viewport;
            return new Vector2(viewport.Width, viewport.Height);
        }

        /// <summary>
        /// This method determines if the player has the ability to buy online content.  You should
        /// call this on game start or game initialize to make sure there are not issues with 
        /// the player's access.
        /// </summary>
        /// <returns></returns>
        public static bool CanPlayerBuyGame()
        {
            SignedInGamer gamer = GetActivePlayerGamerTag();

            // Null-check first: there may be no gamer signed in at the stored player index, and
            // reading Privileges would then throw.
            return gamer != null && gamer.IsSignedInToLive && gamer.Privileges.AllowPurchaseContent;
        }

        /// <summary>
        /// This method gets the signed in gamer based on the player 
        /// index stored in the global objects.
        /// </summary>
        public static SignedInGamer GetActivePlayerGamerTag()
        {
            // Gives null when nobody is signed in at that index; callers must check for it.
            return SignedInGamer.SignedInGamers[GlobalObjects.CurrentPlayerIndex];
        }

        /// <summary>
        /// Resets the list of possible levels
        /// </summary>
        public static void ResetPossibleLevels()
        {
            // Clears the list before adding so that repeated resets never hold duplicate levels.
            GlobalObjects.PossibleLevels.Clear();
            GlobalObjects.PossibleLevels.Add(1);
            GlobalObjects.PossibleLevels.Add(2);
            GlobalObjects.PossibleLevels.Add(3);
            GlobalObjects.PossibleLevels.Add(4);
            GlobalObjects.PossibleLevels.Add(5);
            GlobalObjects.PossibleLevels.Add(6);
            GlobalObjects.PossibleLevels.Add(7);
            GlobalObjects.PossibleLevels.Add(8);
        }

        /// <summary>
        /// Store a mapping of the level name to
        /// the Color that should be assigned to it.
        /// </summary>
        public static void ResetPossibleLevelColors()
        {
            // Builds a new dictionary rather than clearing the old one, so Add cannot throw on a
            // key that is already present.
            GlobalObjects.LevelPointColor = new Dictionary<string, Color>();
            GlobalObjects.LevelPointColor.Add("The Glow Room", Color.Red);
            GlobalObjects.LevelPointColor.Add("The Garden", Color.White);
            GlobalObjects.LevelPointColor.Add("The Neon Flamingo", Color.Red);
            GlobalObjects.LevelPointColor.Add("The Dark Flame", Color.White);
            GlobalObjects.LevelPointColor.Add("The Bronze Eye", Color.Red);
            GlobalObjects.LevelPointColor.Add("The First Frost", Color.White);
            GlobalObjects.LevelPointColor.Add("The Red Planet", Color.Black);
            GlobalObjects.LevelPointColor.Add("The Color Spire", Color.Red);
        }

        /// <summary>
        /// This method computes the current block, and the next and previous
        /// block
        /// </summary>
        public static void GetActiveBlockIndex()
        {
            //this really shouldn't be possible
            if (GlobalObjects.CurrentObjectTracker.ActiveBlocks.Count == 0)
            {
                return;
            }

            //create a temporary 'sorted' list by X position for the available blocks.  The sort should ignore
            //flipping blocks
            List<DoubleBlock> sortedActiveBlocks = new List<DoubleBlock>();
            // Only falling (Active) blocks go into the list. A block in any other state
            // is left out, so its index stays at -1.
            foreach (KeyValuePair<int, DoubleBlock> v in GlobalObjects.CurrentObjectTracker.ActiveBlocks)
            {
                //sort without rotating items.  we should be free from worrying about that here
                if (v.Value.CurrentState == BlockBase.BlockState.Active)
                {
                    sortedActiveBlocks.Add(v.Value);
                }
            }
            // The comparison is reversed (B2 against B1), so the list is in descending X order and
            // index 0 is the block furthest right.
            sortedActiveBlocks.Sort((DoubleBlock B1, DoubleBlock B2) =>
            {
                int comparison = -1;
                if (B1 != null && B2 != null)
                {
                    comparison = B2.BlockPosition.X.CompareTo(B1.BlockPosition.X);
                }
                else
                {
                    throw new Exception("What fresh hell is this?  Why would this ever happen?");
                }
                return comparison;
            });

            // Writes the sorted IDs joined with no separator. For example, IDs 3, 12 and 5 give
            // "3125".
            GlobalObjects.TestString = "";
            foreach (DoubleBlock sortedItem in sortedActiveBlocks)
            {
                GlobalObjects.TestString +=sortedItem.ID.ToString(CultureInfo.InvariantCulture);
            }

            int currentIndex = -1;
            int previousIndex = -1;
            int nextIndex = -1;
            
            if (GlobalObjects.CurrentObjectTracker.ActiveBlocks.ContainsKey(GlobalObjects.activeBlockID))
            {
                // IndexOf returns -1 if the active block was left out by the state filter.
                currentIndex = sortedActiveBlocks.IndexOf(GlobalObjects.CurrentObjectTracker.ActiveBlocks[GlobalObjects.activeBlockID]);                
            }
			
			// With one block it is always made current, even if the active ID was not found.
			if (sortedActiveBlocks.Count == 1)
			{
				nextIndex = -1;
				previousIndex = -1;
				currentIndex = 0;
			}
			else if (sortedActiveBlocks.Count == 2)
			{
				// With two blocks, next and previous point to the same other block. If the current
				// block was not found, both stay at -1.
				if (currentIndex == 0)
				{
					nextIndex = 1;
					previousIndex = 1;
				}
				else if (currentIndex == 1)
				{
					previousIndex = 0;
					nextIndex = 0;
				}
			}
			else if (sortedActiveBlocks.Count > 2)
			{
				// Wrap around at both ends. With 4 blocks and current 0, previous is 3 and next is
				// 1. If current is -1, previous is -1 and wraps to 3, and next becomes 0.
				previousIndex = currentIndex - 1; //this is guaranteed to work since this comes from the index of the collection
				nextIndex = currentIndex + 1;
				if (previousIndex <= -1)
				{
					previousIndex = sortedActiveBlocks.Count - 1;
				}
				if (nextIndex >= sortedActiveBlocks.Count)
				{
					nextIndex = 0;
				}
			}
			
            if (currentIndex != -1)
            {
                GlobalObjects.ActiveBlock = sortedActiveBlocks[currentIndex];
                // Copies the chosen block's ID back so the active ID follows the sorted list, for
                // example when the one-block case forces index 0.
                GlobalObjects.activeBlockID = GlobalObjects.ActiveBlock.ID;
            }
            else
            {
                GlobalObjects.ActiveBlock = null;
            }
			
            if (nextIndex != -1)
			{
				GlobalObjects.NextBlock = sortedActiveBlocks[nextIndex];
			}
			else
			{
				GlobalObjects.NextBlock = null;
			}
			
            if (previousIndex != -1)
            {

	            GlobalObjects.PreviousBlock = sortedActiveBlocks[previousIndex];
			}
			else
			{
				GlobalObjects.PreviousBlock = null;
			}
			
        } //GetActiveBlockIndex

        /// <summary>
        /// Helper function to set the block outlines.  The active block will have a different outline than the
        /// previous or next block
        /// </summary>
        public static void SetBlockOutlines()
        {
            // Works out the active, next and previous blocks before choosing each block's image
            // names.
            GetActiveBlockIndex();

            foreach (DoubleBlock block in GlobalObjects.CurrentObjectTracker.ActiveBlocks.Values)
            {
                bool match_found = false;
                //first check the next block
                if (GlobalObjects.NextBlock != null && block.ID == GlobalObjects.NextBlock.ID)
                {
                    block.TopBlock.BlockImageNameCurrent = block.TopBlock.BlockImageNameNext;
                    block.BottomBlock.BlockImageNameCurrent = block.BottomBlock.BlockImageNameNext;
                    match_found = true;
                }

                // The checks run in order next, previous, active, and later matches overwrite
                // earlier ones. With two blocks, next and previous are the same block, and the
                // active check wins over both.
                if (GlobalObjects.PreviousBlock != null && block.ID == GlobalObjects.PreviousBlock.ID)
                {
                    block.TopBlock.BlockImageNameCurrent = block.TopBlock.BlockImageNamePrevious;
                    block.BottomBlock.BlockImageNameCurrent = block.BottomBlock.BlockImageNamePrevious;
                    match_found = true;
                }

                if (GlobalObjects.ActiveBlock != null && block.ID == GlobalObjects.ActiveBlock.ID)
                {
                    block.TopBlock.BlockImageNameCurrent = block.TopBlock.BlockImageNameActive;
                    block.BottomBlock.BlockImageNameCurrent = block.BottomBlock.BlockImageNameActive;
                    match_found = true;
                }

                if (match_found == false)
                {
                    block.TopBlock.BlockImageNameCurrent = block.TopBlock.BlockImageName;
                    block.BottomBlock.BlockImageNameCurrent = block.BottomBlock.BlockImageName;
                }

            }//foreach
        } //SetBlockOutlines
        #endregion Other Functions

        #region Serialization Helper Methods
        public static byte[] GetBytes(string text)
        {
            return UTF8Encoding.UTF8.GetBytes(text);
        }

        public static string SerializeObjectAsXml(object xObject, Type type)
        {
            try
            {
                string xXmlStringRequest = null;

                // The stream must stay open after serializing; BaseStream is read back only to
                // turn it into a string.
                MemoryStream ms = new MemoryStream();

                XmlSerializer xs = new XmlSerializer(type);

                XmlTextWriter xtw = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
                
                // XmlTextWriter with UTF8 writes a byte-order mark, which GetString keeps as a
                // leading U+FEFF character in the returned string.
                xs.Serialize(xtw, xObject);
                ms = (MemoryStream)xtw.BaseStream;

                xXmlStringRequest = UTF8ByteArrayToString(ms.ToArray());

                return xXmlStringRequest;
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to serialize XML request.", ex);
            }

        }

        public static void SerializeObjectAsBinary(Stream stream, GlobalObjectsState state)
        {
            try
            {
                // CreateState has to run before Serialize so that the state object holds the
                // current values.
                state.CreateState();

                XmlSerializer xs = new XmlSerializer(typeof(GlobalObjectsState));
                // Closes the caller's stream only on success; if Serialize throws, the stream is
                // left open.
                xs.Serialize(stream, state);

                stream.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to serialize binary request.", ex);
            }
        }

        public static GlobalObjectsState DeserializeObjectFromBinary(Stream stream)
        {
            GlobalObjectsState state = new GlobalObjectsState();

            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(GlobalObjectsState));

                // If deserialization throws, the default instance made above is never returned;
                // the exception is wrapped and rethrown.
                state = (GlobalObjectsState)xs.Deserialize(stream);

                stream.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to deserialize binary request.", ex);
            }

            return state;
        }

        public static LevelDefinitions DeserializeDefinitionFromBinary(Stream stream)
        {
            LevelDefinitions definitions = new LevelDefinitions();

            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(LevelDefinitions));

                definitions = (LevelDefinitions)xs.Deserialize(stream);

                stream.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to deserialize binary request.", ex);
            }

            return definitions;
        }

        public static string UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();

            string result = encoding.GetString(characters, 0, characters.Length);

            return result;
        }

        /// <summary>
        /// Convert String to UTF8 Byte array
        /// </summary>
        /// <param name="pXmlString"></param>
        /// <returns>Byte Array</returns>
        public static Byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();

            //create the byte array with the utf8 encoding 
            Byte[] byteArray = encoding.GetBytes(pXmlString);

            //return the array
            return byteArray;
        }
        #endregion

    }
}
