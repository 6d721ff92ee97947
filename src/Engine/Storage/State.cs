using System;
using System.Xml.Serialization;

using AldaTec.resistanceBlocks.Static;

namespace AldaTec.resistanceBlocks.Engine.Storage
{
	[Serializable()]
	public class State
	{
		/// <summary>
		/// The options snapshot that this state saves and loads.
		/// </summary>
		public GlobalObjectsState gos;
		public State ()
		{
			gos = new GlobalObjectsState();
		}
		public void CreateState()
		{
			gos.CreateState();
		}
		public void LoadState ()
		{
			gos.LoadState();
		}
		
	}
}
