/*
 * Backs the point-of-interest screen. A WPF validation rule checks that coordinate text parses as
 * a number. The view logic keeps the selected point and its latitude and longitude text in step:
 * selecting a point fills the text, and editing the text writes parsed values back into the
 * point's position. Commands create a point at the map center, move a point there, delete it, or
 * save the selection to the phone through the shared PoiManager.
 */
using Microsoft.Maps.MapControl.WPF;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using TrailMapManager.Common;
using TrailMapManager.Common.Poi;

namespace TrailMapManager.Modules.Poi.Logic
{
    public class CoordinateValidation : ValidationRule
    {
        /// <summary>
        /// Only parseability under the current culture is checked, with no range limit: "12" and
        /// "-3" pass, while "abc" or an empty box fails with "Invalid Coordinate". A null value
        /// also fails, because TryParse rejects null.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double parsedValue = 0;
            if (double.TryParse((string)value, out parsedValue))
            {
                return new ValidationResult(true, null);
            }
            return new ValidationResult(false, "Invalid Coordinate");
        }
    }

    public class PoiMainViewLogic : BaseViewLogic
    {
        public PoiManager PoiMan
        {
            get
            {
                return PoiManager.Instance;
            }
        }
        
        private PoiPoint _selectedPoi;
        public PoiPoint SelectedPoi
        {
            get { return _selectedPoi; }
            set
            {
                _selectedPoi = value;
                NotifyPropertyChanged("SelectedPoi");
                NotifyPropertyChanged("PushpinVisible");
                if (value != null)
                {
                    // Assigning through the properties rather than the fields runs their setters,
                    // which parse the text and write the same value back into the position. When
                    // the selection becomes null, the text fields keep their last values.
                    SelectedLatitude = value.Position.Latitude.ToString();
                    SelectedLongitude = value.Position.Longitude.ToString();
                }
                MoveCenterLittleBit();
            }
        }

        private string _selectedLongitude;
        public string SelectedLongitude
        {
            get { return _selectedLongitude; }
            set
            {
                // The raw text is stored even when it does not parse, so the box shows what was
                // typed. The position changes only when the text parses and a point is selected;
                // "8.5x" leaves Longitude untouched.
                _selectedLongitude = value;
                Double val = 0;
                if (Double.TryParse(value, out val) && SelectedPoi != null)
                {
                    SelectedPoi.Position.Longitude = val;
                }
                NotifyPropertyChanged("SelectedLongitude");
            }
        }

        private string _selectedLatitude;
        public string SelectedLatitude
        {
            get { return _selectedLatitude; }
            set
            {
                // Same rule as SelectedLongitude: the text is always stored, and Latitude is
                // updated only on a successful parse with a point selected.
                _selectedLatitude = value;
                Double val = 0;
                if (Double.TryParse(value, out val) && SelectedPoi != null)
                {
                    SelectedPoi.Position.Latitude = val;
                }
                NotifyPropertyChanged("SelectedLatitude");
            }
        }
        
        /// <summary>
        /// Hides the pin whenever nothing is selected. The SelectedPoi setter announces this
        /// property so that bindings read it again.
        /// </summary>
        public Visibility PushpinVisible
        {
            get
            {
                if (SelectedPoi == null)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
        
        private Location _mapCenter;
        public Location MapCenter
        {
            get { return _mapCenter; }
            set
            {
                _mapCenter = value;
                NotifyPropertyChanged("MapCenter");
            }
        }

        private RelayCommand _newPoiCommand;
        public RelayCommand NewPoiCommand
        {
            get
            {
                return _newPoiCommand ?? (_newPoiCommand = new RelayCommand(() => NewPoi()));
            }
        }

        private RelayCommand _savePoiCommand;
        public RelayCommand SavePoiCommand
        {
            get { return _savePoiCommand ?? (_savePoiCommand = new RelayCommand(() => SavePoi(), () => SelectedPoi != null)); }
        }

        private RelayCommand<PoiPoint> _deletePoiCommand;
        public RelayCommand<PoiPoint> DeletePoiCommand
        {
            // The can-execute check already rejects null, but the execute lambda checks again
            // because Execute can be called directly.
            get { return _deletePoiCommand ?? (_deletePoiCommand = new RelayCommand<PoiPoint>((poi) => { if (poi != null) { DeletePoi(poi); } }, (poi) => poi != null)); }
        }

        private RelayCommand<PoiPoint> _setPoiLocationCommand;
        public RelayCommand<PoiPoint> SetPoiLocationCommand
        {
            get
            {
                return _setPoiLocationCommand ?? (_setPoiLocationCommand = new RelayCommand<PoiPoint>((poi) => SetPoiLocation(poi), (poi) => poi != null));
            }
        }

        /// <summary>
        /// Copies the map center into a new Location, so the point and MapCenter never share one
        /// object. The SelectedLatitude and SelectedLongitude text is not refreshed here.
        /// </summary>
        private void SetPoiLocation(PoiPoint poi)
        {
            poi.Position = new Location(MapCenter.Latitude, MapCenter.Longitude);
        }

        private void SavePoi()
        {
            PoiMan.SavePoiToPhone(SelectedPoi);
        }

        private void NewPoi()
        {
            // Adds the point at the current map center with a fresh Guid. Adding it does not
            // select it or save it to the phone.
            PoiMan.Points.Add(new PoiPoint() { Position = new Location(MapCenter.Latitude, MapCenter.Longitude), Name = "New point", Description = "", Id = Guid.NewGuid() });
        }
        
        public PoiMainViewLogic()
        {
            MapCenter = new Location();
        }
        /// <summary>
        /// Runs off the UI thread so the 10 ms pause does not block it. The center is shifted east
        /// by 1e-11 degrees and then set back to the value captured before the shift, which gives
        /// two change notices with no visible move.
        /// </summary>
        private void MoveCenterLittleBit()
        {
            new System.Threading.Tasks.Task(() =>
            {
                var oldCenter = MapCenter;
                var newCenter = new Microsoft.Maps.MapControl.WPF.Location(MapCenter.Latitude, MapCenter.Longitude + 0.00000000001);
                InvokeOnMainThread(() => { MapCenter = newCenter; });
                System.Threading.Thread.Sleep(10);
                InvokeOnMainThread(() => MapCenter = oldCenter);
            }).Start();
        }

        private void DeletePoi(PoiPoint poi)
        {
            PoiMan.DeletePoi(poi);
        }

    }
}
