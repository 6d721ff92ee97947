/*
 * Reads saved player options into GlobalObjects and loads level definitions from the title's
 * content folder. The options come from an XML document in the storage container. Each child of
 * its root element is read by name and converted with the invariant culture, while control
 * bindings are kept as raw strings for later parsing. Level definitions pass through
 * HelperFunctions and are stored in GlobalObjects.CurrentLevelDefinitions.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO;
using AldaTec.resistanceBlocks.Static;
using AldaTec.resistanceBlocks.Engine.LevelBuilder;
using AldaTec.resistanceBlocks.Engine.BlockBuilder;
using AldaTec.resistanceBlocks.Engine.Menus;
using System.Xml;
using Microsoft.Xna.Framework.Input;

namespace AldaTec.resistanceBlocks.Engine.Storage
{
	/// <summary>
	/// Handles all loading of files for the game. In charge of loading settings, scores and level definitions from xml files.
	/// </summary>
	public static class LoadGame
	{
		public static void LoadOptions(StorageDevice device)
		{
			try
			{
				// The empty catch swallows every failure inside, such as a missing file, an absent
				// element (InnerText on a null node) or an unparsable value. Settings assigned
				// before the failure keep their new values and the rest keep their old ones, so
				// the order here decides what a partial file still restores.
				using (StorageContainer container = device.OpenContainer("resistanceBlocks"))
				{
					string fileName = Path.Combine(container.Path, "resistanceBlocks Options.dat");

					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.Load(fileName);

					GlobalObjects.Contrast = Convert.ToInt32(xmlDoc.DocumentElement.SelectSingleNode("CONTRAST").InnerText, System.Globalization.CultureInfo.InvariantCulture);
					GlobalObjects.MusicVolume = Convert.ToInt32(xmlDoc.DocumentElement.SelectSingleNode("MUSICVOLUME").InnerText, System.Globalization.CultureInfo.InvariantCulture);
					GlobalObjects.SFXVolume = Convert.ToInt32(xmlDoc.DocumentElement.SelectSingleNode("SFXVOLUME").InnerText, System.Globalization.CultureInfo.InvariantCulture);
					GlobalObjects.StateDecay = Convert.ToInt32(xmlDoc.DocumentElement.SelectSingleNode("STATEDECAY").InnerText, System.Globalization.CultureInfo.InvariantCulture);
					GlobalObjects.BlockSwitchControl = xmlDoc.DocumentElement.SelectSingleNode("BLOCKSWITCHCONTROL").InnerText;
					GlobalObjects.NextBlockControl = xmlDoc.DocumentElement.SelectSingleNode("NEXTBLOCKCONTROL").InnerText;
					GlobalObjects.PreviousBlockControl = xmlDoc.DocumentElement.SelectSingleNode("PREVIOUSBLOCKCONTROL").InnerText;
					GlobalObjects.QuickDropControl = xmlDoc.DocumentElement.SelectSingleNode("QUICKDROPCONTROL").InnerText;
					GlobalObjects.PauseControl = xmlDoc.DocumentElement.SelectSingleNode("PAUSECONTROL").InnerText;
					GlobalObjects.Saturation = Convert.ToInt32(xmlDoc.DocumentElement.SelectSingleNode("SATURATION").InnerText, System.Globalization.CultureInfo.InvariantCulture);
					GlobalObjects.Brightness = Convert.ToInt32(xmlDoc.DocumentElement.SelectSingleNode("BRIGHTNESS").InnerText, System.Globalization.CultureInfo.InvariantCulture);
					string difficulty = xmlDoc.DocumentElement.SelectSingleNode("CURRENTDIFFICULTY").InnerText;
					// Difficulty is matched against the enum's names without regard to case, and
					// Convert.ToBoolean below accepts only True or False, also in any case.
					GlobalObjects.CurrentDifficulty = (GlobalObjects.Difficulty)Enum.Parse(typeof(GlobalObjects.Difficulty), difficulty, true);
					GlobalObjects.VMovement = Convert.ToInt32(xmlDoc.DocumentElement.SelectSingleNode("VMOVEMENT").InnerText, System.Globalization.CultureInfo.InvariantCulture);
					GlobalObjects.ColorBlindMode = Convert.ToBoolean(xmlDoc.DocumentElement.SelectSingleNode("COLORBLIND").InnerText, System.Globalization.CultureInfo.InvariantCulture);
					GlobalObjects.CurrentBlockSize = Convert.ToInt32(xmlDoc.DocumentElement.SelectSingleNode("BLOCKSIZE").InnerText, System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			catch (Exception)
			{
			}

		}

		public static void LoadLevelDefinition()
		{
			string titleLocation = StorageContainer.TitleLocation;
			string filename = Path.Combine(titleLocation, "Content/LevelDefinitions.xml");

			// Nothing here catches errors, so a missing file or a failed deserialization
			// propagates to the caller. The stream closes when the using block ends, so
			// deserialization must finish inside it.
			using (Stream stream = File.Open(filename, FileMode.Open, FileAccess.Read))
			{
				GlobalObjects.CurrentLevelDefinitions = HelperFunctions.DeserializeDefinitionFromBinary(stream);
			}
		}
	}
}
