/*
 * Registers the overview screen: it passes a new OverviewMainView and the OverviewMainViewLogic
 * type to BaseModule, titled "Overview".
 */
using System.Windows;
using System.Windows.Controls;
using TrailMapManager.Common;
using TrailMapManager.Modules.Overview.Logic;
using TrailMapManager.Modules.Overview.View;

namespace TrailMapManager.Modules.Overview {
    public class OverviewModule : BaseModule {
        public OverviewModule()
            : base(new OverviewMainView(), typeof(OverviewMainViewLogic)) {
            Title = "Overview";
        }
    }
}
