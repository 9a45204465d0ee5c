/*
 * Registers the track screen: it passes a new TrackMainView and the TrackMainViewLogic type to
 * BaseModule, titled "Tracks".
 */
using System.Windows;
using System.Windows.Controls;
using TrailMapManager.Common;
using TrailMapManager.Modules.Track.Logic;
using TrailMapManager.Modules.Track.View;

namespace TrailMapManager.Modules.Track {
    public class TrackModule : BaseModule {
        
        public TrackModule()
            : base(new TrackMainView(), typeof(TrackMainViewLogic)) {
            Title = "Tracks";
        }
    }
}
