/*
 * Writes the current options from GlobalObjects to an XML file in the game's storage container and
 * returns the file's path. SaveOptions builds the document in memory, starting with a declaration
 * and a RESISTANCEBLOCKSOPTIONS root. It creates one element per setting holding its text value,
 * appends them under the root in a fixed order, and saves over any existing file. The storage
 * container is disposed when the method returns.
 */
using System.Xml;
using System.IO;
using System.Globalization;
using Microsoft.Xna.Framework.Storage;

using AldaTec.resistanceBlocks.Static;

namespace AldaTec.resistanceBlocks.Engine.Storage
{
	public static class SaveGame
	{
		//actually writes out the settings
		public static string SaveOptions (StorageDevice device)
		{
			// The using block disposes the container opened on the given device, including when
			// building or saving throws.
			using (StorageContainer container = device.OpenContainer("resistanceBlocks"))
			{
				// The file name inside the container is fixed, so each save replaces the previous
				// one.
				string path = Path.Combine(container.Path, "resistanceBlocks Options.dat");
				XmlDocument options = new XmlDocument();
				
				// The declaration is the first child, which puts the root element at index 1 of
				// ChildNodes; the appends below rely on that order.
				XmlNode root = options.CreateNode(XmlNodeType.XmlDeclaration, "", "");
				options.AppendChild(root);
				
				XmlElement RESISTANCEBLOCKSOPTIONS = options.CreateElement("","RESISTANCEBLOCKSOPTIONS","");
			    options.AppendChild(RESISTANCEBLOCKSOPTIONS);
				
				XmlElement CONTRAST = options.CreateElement("","CONTRAST","");
				// Numeric settings are written with the invariant culture, so a value such as 1.5
				// keeps a dot whatever the console's locale.
				XmlText temp = options.CreateTextNode(GlobalObjects.Contrast.ToString(CultureInfo.InvariantCulture)); 
				CONTRAST.AppendChild(temp); 
				
				XmlElement MUSICVOLUME = options.CreateElement("","MUSICVOLUME","");
				temp = options.CreateTextNode(GlobalObjects.MusicVolume.ToString(CultureInfo.InvariantCulture));
				MUSICVOLUME.AppendChild(temp);
				
				XmlElement SFXVOLUME = options.CreateElement("","SFXVOLUME","");
				temp = options.CreateTextNode(GlobalObjects.SFXVolume.ToString(CultureInfo.InvariantCulture));
				SFXVOLUME.AppendChild(temp);
				
				XmlElement STATEDECAY = options.CreateElement("","STATEDECAY","");
				temp = options.CreateTextNode(GlobalObjects.StateDecay.ToString(CultureInfo.InvariantCulture));
				STATEDECAY.AppendChild(temp);
				
				XmlElement BLOCKSWITCHCONTROL = options.CreateElement("","BLOCKSWITCHCONTROL","");
				temp = options.CreateTextNode(GlobalObjects.BlockSwitchControl.ToString(CultureInfo.InvariantCulture));
				BLOCKSWITCHCONTROL.AppendChild(temp);
			
				XmlElement NEXTBLOCKCONTROL = options.CreateElement("","NEXTBLOCKCONTROL","");
				temp = options.CreateTextNode(GlobalObjects.NextBlockControl.ToString(CultureInfo.InvariantCulture));
				NEXTBLOCKCONTROL.AppendChild(temp);
				
				XmlElement PREVIOUSBLOCKCONTROL = options.CreateElement("","PREVIOUSBLOCKCONTROL","");
				temp = options.CreateTextNode(GlobalObjects.PreviousBlockControl.ToString(CultureInfo.InvariantCulture));
				PREVIOUSBLOCKCONTROL.AppendChild(temp);
				
				XmlElement QUICKDROPCONTROL = options.CreateElement("","QUICKDROPCONTROL","");
				temp = options.CreateTextNode(GlobalObjects.QuickDropControl.ToString(CultureInfo.InvariantCulture));
				QUICKDROPCONTROL.AppendChild(temp);
				
				XmlElement PAUSECONTROL = options.CreateElement("","PAUSECONTROL","");
				temp = options.CreateTextNode(GlobalObjects.PauseControl.ToString(CultureInfo.InvariantCulture));
				PAUSECONTROL.AppendChild(temp);
				
				XmlElement SATURATION = options.CreateElement("","SATURATION","");
				temp = options.CreateTextNode(GlobalObjects.Saturation.ToString(CultureInfo.InvariantCulture));
				SATURATION.AppendChild(temp);
				
				XmlElement BRIGHTNESS = options.CreateElement("","BRIGHTNESS","");
				temp = options.CreateTextNode(GlobalObjects.Brightness.ToString(CultureInfo.InvariantCulture));
				BRIGHTNESS.AppendChild(temp);
				
				XmlElement CURRENTDIFFICULTY = options.CreateElement("","CURRENTDIFFICULTY","");
				// Difficulty, VMovement, color-blind mode and block size use the default ToString,
				// so their text follows each type's own formatting.
				temp = options.CreateTextNode(GlobalObjects.CurrentDifficulty.ToString());
				CURRENTDIFFICULTY.AppendChild(temp);
				
				XmlElement VMOVEMENT = options.CreateElement("","VMOVEMENT","");
				temp = options.CreateTextNode(GlobalObjects.VMovement.ToString());
				VMOVEMENT.AppendChild(temp);
                XmlElement COLORBLIND = options.CreateElement("","COLORBLIND","");
				temp = options.CreateTextNode(GlobalObjects.ColorBlindMode.ToString());
				COLORBLIND.AppendChild(temp);
				
				XmlElement BLOCKSIZE = options.CreateElement("","BLOCKSIZE","");
				temp = options.CreateTextNode(GlobalObjects.CurrentBlockSize.ToString());
				BLOCKSIZE.AppendChild(temp);
				
				// Elements appear in the file in the order of these appends, from CONTRAST to
				// BLOCKSIZE.
				options.ChildNodes.Item(1).AppendChild(CONTRAST);
				options.ChildNodes.Item(1).AppendChild(MUSICVOLUME);
				options.ChildNodes.Item(1).AppendChild(SFXVOLUME);
				options.ChildNodes.Item(1).AppendChild(STATEDECAY);
				options.ChildNodes.Item(1).AppendChild(BLOCKSWITCHCONTROL); 
				options.ChildNodes.Item(1).AppendChild(NEXTBLOCKCONTROL); 
                options.ChildNodes.Item(1).AppendChild(PREVIOUSBLOCKCONTROL);
                options.ChildNodes.Item(1).AppendChild(QUICKDROPCONTROL);
                options.ChildNodes.Item(1).AppendChild(PAUSECONTROL);
                options.ChildNodes.Item(1).AppendChild(SATURATION);
                options.ChildNodes.Item(1).AppendChild(BRIGHTNESS);
                options.ChildNodes.Item(1).AppendChild(CURRENTDIFFICULTY);
                options.ChildNodes.Item(1).AppendChild(VMOVEMENT);
                options.ChildNodes.Item(1).AppendChild(COLORBLIND);
                options.ChildNodes.Item(1).AppendChild(BLOCKSIZE);
				options.Save(path);
				
				
				
				// Returns the full path of the saved file.
				return path;
			}
			
		}
	}
}
