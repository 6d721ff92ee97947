using System;
using System.Xml.Serialization;

using AldaTec.resistanceBlocks.Static;

namespace AldaTec.resistanceBlocks.Engine.Storage
{
	[Serializable()]
	public class State
	{
		/// <summary>
		/// Its fields are static and are not part of the instance, so state lives in the shared
		/// statics.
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
