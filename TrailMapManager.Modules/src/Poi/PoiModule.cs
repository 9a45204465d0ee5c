/*
 * Registers the POI screen: it passes a new PoiMainView and the PoiMainViewLogic type to
 * BaseModule, titled "POI".
 */
using TrailMapManager.Common;
using TrailMapManager.Modules.Poi.Logic;
using TrailMapManager.Modules.Poi.View;

namespace TrailMapManager.Modules.Poi {
    public class PoiModule : BaseModule {
        public PoiModule()
            : base(new PoiMainView(), typeof(PoiMainViewLogic)) {
            Title = "POI";
        }
    }
}
