/*
 * Holds a copy of a subset of the GlobalObjects settings: the volumes, state decay, control
 * bindings, saturation, brightness and contrast, plus the in-progress and blackout flags.
 * CreateState copies the current globals into the fields, and LoadOptionState writes the fields
 * back. A value is restored only if CreateState captured it before the snapshot was stored.
 */
using System;
using System.Xml.Serialization;





namespace AldaTec.resistanceBlocks.Static
{
	/// <summary>
	/// Each instance holds its own snapshot of the options, so a serializer writes and restores
	/// them.
	/// </summary>
	[Serializable()]
	public class GlobalObjectsState
	{
		/// <summary>
		/// Difficulty, VMovement, color-blind mode and block size, which SaveGame writes, are not
		/// part of this snapshot.
		/// </summary>
		public int MusicVolume;
		public int SFXVolume;
		public int StateDecay;
		public bool GameInProgress;
		public string BlockSwitchControl;
		public string NextBlockControl;
		public string PreviousBlockControl;
		public string QuickDropControl;
		public string PauseControl;
		public bool IsBlackout;
		public float Saturation;
		public float Brightness;
		public float Contrast;
		
		public GlobalObjectsState()
		{
			
		}
		
		public GlobalObjectsState(bool load)
		{			
			this.LoadState();
		}
		
		/// <summary>
		/// Copies the current options from GlobalObjects into this snapshot.
		/// </summary>
		public void CreateState()
		{
			MusicVolume = GlobalObjects.MusicVolume; 
			SFXVolume = GlobalObjects.SFXVolume;
			StateDecay = GlobalObjects.StateDecay;
			BlockSwitchControl = GlobalObjects.BlockSwitchControl;
			NextBlockControl = GlobalObjects.NextBlockControl;
			PreviousBlockControl = GlobalObjects.PreviousBlockControl;
			QuickDropControl = GlobalObjects.QuickDropControl;
			PauseControl = GlobalObjects.PauseControl;
			GameInProgress = GlobalObjects.GameInProgress;
			IsBlackout = GlobalObjects.IsBlackout;
			Saturation = GlobalObjects.Saturation;
			Brightness = GlobalObjects.Brightness;
			Contrast = GlobalObjects.Contrast;
		}
		
		public void LoadState()
		{
		}
		/// <summary>
		/// Restores every field that CreateState captures, including GameInProgress and IsBlackout,
		/// not only the options.
		/// </summary>
		public void LoadOptionState()
		{
			GlobalObjects.MusicVolume = MusicVolume;
			GlobalObjects.SFXVolume = SFXVolume; 
			GlobalObjects.StateDecay = StateDecay;
			GlobalObjects.BlockSwitchControl = BlockSwitchControl; 
			GlobalObjects.NextBlockControl = NextBlockControl; 
			GlobalObjects.PreviousBlockControl = PreviousBlockControl;
			GlobalObjects.QuickDropControl = QuickDropControl;
			GlobalObjects.PauseControl = PauseControl;
			GlobalObjects.GameInProgress = GameInProgress;
			GlobalObjects.IsBlackout = IsBlackout;
			GlobalObjects.Saturation = Saturation;
			GlobalObjects.Brightness = Brightness;
			GlobalObjects.Contrast = Contrast;
			
		}

	}
}
