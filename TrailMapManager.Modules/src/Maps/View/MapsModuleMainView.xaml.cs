/*
 * Code-behind for the maps tab view; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace TrailMapManager.Modules.Maps.View
{
    public partial class MapsModuleMainView : UserControl
    {
        public MapsModuleMainView()
        {
            InitializeComponent();
        }
    }
}
