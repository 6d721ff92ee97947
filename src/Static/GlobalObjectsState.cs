using System;
using System.Xml.Serialization;





namespace AldaTec.resistanceBlocks.Static
{
	/// <summary>
	/// Every field is static, so all instances share one snapshot. Two State objects can never hold
	/// different settings.
	/// </summary>
	[Serializable()]
	public class GlobalObjectsState
	{
		public static int MusicVolume;
		public static int SFXVolume;
		public static int StateDecay;
		public static bool GameInProgress;
		public static string BlockSwitchControl;
		public static string NextBlockControl;
		public static string PreviousBlockControl;
		public static string QuickDropControl;
		public static string PauseControl;
		public static bool IsBlackout;
		public static float Saturation;
		public static float Brightness;
		public static float Contrast;
		
		public GlobalObjectsState()
		{
			
		}
		
		public GlobalObjectsState(bool load)
		{			
			this.LoadState();
		}
		
		/// <summary>
		/// Copies the current options from GlobalObjects into the shared static snapshot.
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
		/// Restores GlobalObjects from the snapshot. This includes GameInProgress and IsBlackout,
		/// so it also restores session flags and not just the options.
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
