/*
 * Builds the program's module list at construction (overview, maps, track, then points of
 * interest, in that order) and exposes the shared communication manager.
 */
using System.Collections.Generic;
using TrailMapManager;
using TrailMapManager.Modules.Maps;
using TrailMapManager.Modules.Overview;
using TrailMapManager.Modules.Track;
using TrailMapManager.Modules.Poi;
using TrailMapManager.Common;

namespace TrailMapManager.Logic {
	public class ProgramManager {
		/// <summary>
		/// Every ProgramManager returns the same CommunicationManager.Instance rather than owning
		/// one.
		/// </summary>
		public CommunicationManager CommMan { get { return CommunicationManager.Instance; } }

		private List<BaseModule> _modules;

		public List<BaseModule> Modules { 
			get {
				// Created on first access, so the constructor's first Add allocates the list.
				if (_modules == null) {
					_modules = new List<BaseModule>();
				}
				return _modules;
			}
		}

		public ProgramManager() {
			Modules.Add(new OverviewModule());
			Modules.Add(new MapsModule());
			Modules.Add(new TrackModule());
			Modules.Add(new PoiModule());
		}
	}
}
