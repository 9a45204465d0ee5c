/*
 * Registers the maps screen: it passes a new MapsModuleMainView and the MapsModuleMainViewLogic
 * type to BaseModule, titled "Maps".
 */
using System.Windows;
using System.Windows.Controls;
using TrailMapManager.Common;
using TrailMapManager.Modules.Maps.Logic;
using TrailMapManager.Modules.Maps.View;

namespace TrailMapManager.Modules.Maps {
    public class MapsModule : BaseModule {
        public MapsModule()
            : base(new MapsModuleMainView(), typeof(MapsModuleMainViewLogic)) {
            Title = "Maps";
        }
    }
}
