/*
 * Code-behind for the points-of-interest tab; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace TrailMapManager.Modules.Poi.View
{
    public partial class PoiMainView : UserControl
    {
        public PoiMainView()
        {
            InitializeComponent();
        }
    }
}
