/*
 * Code-behind for the overview tab view; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace TrailMapManager.Modules.Overview.View
{
    public partial class OverviewMainView : UserControl
    {
        public OverviewMainView()
        {
            InitializeComponent();
        }
    }
}
