using System.Windows;
using TrailMapManager.Logic;

namespace TrailMapManager {
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window {
		/// <summary>
		/// Child elements inherit this DataContext unless they set their own.
		/// </summary>
		public MainWindow() {
			InitializeComponent();
			DataContext = new ProgramManager();
		}
	}
}
