// Stand-in for the Bing Maps WPF control (Microsoft.Maps.MapControl.WPF), which no package registry here serves.
// It holds only the members that TrailMapManager's code and views use: Location and LocationCollection as plain
// data, and Map, MapPolygon, MapPolyline and Pushpin as plain WPF elements with the properties the views bind.
// It draws no map tiles and asks for no key. On Windows, the real control can take its place unchanged.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Maps.MapControl.WPF
{
    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public Location() { }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
    }

    public class LocationCollection : ObservableCollection<Location> { }

    public class Map : Grid
    {
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register("Center", typeof(Location), typeof(Map));
        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register("ZoomLevel", typeof(double), typeof(Map), new PropertyMetadata(1d));

        public Location Center
        {
            get { return (Location)GetValue(CenterProperty); }
            set { SetValue(CenterProperty, value); }
        }

        public double ZoomLevel
        {
            get { return (double)GetValue(ZoomLevelProperty); }
            set { SetValue(ZoomLevelProperty, value); }
        }
    }

    public class MapPolyline : FrameworkElement
    {
        public static readonly DependencyProperty LocationsProperty = DependencyProperty.Register("Locations", typeof(LocationCollection), typeof(MapPolyline));

        public LocationCollection Locations
        {
            get { return (LocationCollection)GetValue(LocationsProperty); }
            set { SetValue(LocationsProperty, value); }
        }
    }

    public class MapPolygon : MapPolyline { }

    public class Pushpin : ContentControl
    {
        /// <summary>
        /// Setting Location here only stores it and nothing places the pin on screen, whereas the
        /// real map draws each pin at its coordinate.
        /// </summary>
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location", typeof(Location), typeof(Pushpin));

        public Location Location
        {
            get { return (Location)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }
    }
}
