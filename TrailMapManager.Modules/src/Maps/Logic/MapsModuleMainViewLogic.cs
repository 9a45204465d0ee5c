/*
 * Backs the maps screen. It lists the maps held by the shared CommunicationManager, lets the user
 * pick files to upload, and turns delete requests into queued commands instead of deleting
 * anything itself. Selecting a map announces SelectedMap and the derived MapBoundaryLocation. It
 * then nudges MapCenter away and back, so anything bound to it sees a fresh value. Each command is
 * created on first read and reused after that.
 */
using Microsoft.Maps.MapControl.WPF;
using Microsoft.Win32;
using System;
using System.Windows;
using TrailMapManager.Common;
using TrailMapManager.Communication;

namespace TrailMapManager.Modules.Maps.Logic
{
    public class MapsModuleMainViewLogic : BaseViewLogic
    {
        private RelayCommand _addMapCommand;
        private RelayCommand _deleteMapCommand;
        private RelayCommand _deleteAllMapCommand;

        public CommunicationManager CommMan
        {
            get
            {
                return CommunicationManager.Instance;
            }
        }

        public RelayCommand AddMapCommand
        {
            get
            {
                // Created on first access and kept in the field, so repeated reads by bindings all
                // get the same command instance.
                return _addMapCommand ?? (_addMapCommand = new RelayCommand(() => AddMap()));
            }
        }

        public RelayCommand DeleteMapCommand
        {
            get { return _deleteMapCommand ?? (_deleteMapCommand = new RelayCommand(() => DeleteMap(), () => SelectedMap != null)); }
        }

        public RelayCommand DeleteAllMapCommand
        {
            // Enabled only when the map list exists and has at least one entry. A null list
            // disables the command rather than throwing.
            get { return _deleteAllMapCommand ?? (_deleteAllMapCommand = new RelayCommand(() => DeleteAllMap(), () => CommMan.Maps != null && CommMan.Maps.Count > 0)); }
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

        private MapInformation _selectedMap;
        public MapInformation SelectedMap
        {
            get { return _selectedMap; }
            set
            {
                _selectedMap = value;
                NotifyPropertyChanged("SelectedMap");
                // MapBoundaryLocation is computed on each read, so it has to be announced here
                // whenever the selection changes.
                NotifyPropertyChanged("MapBoundaryLocation");
                MoveCenterLittleBit();
            }
        }

        /// <summary>
        /// Builds the selected map's rectangle as four corners in the order NW, NE, SE, SW. For
        /// NorthWest (lat 47.6, lon 8.5) and SoutEast (lat 47.4, lon 8.9) this gives (47.6, 8.5),
        /// (47.6, 8.9), (47.4, 8.9), (47.4, 8.5). With no selection the collection is empty.
        /// </summary>
        public LocationCollection MapBoundaryLocation
        {
            get
            {
                var result = new LocationCollection();
                if (SelectedMap != null)
                {
                    result.Add(new Location() { Longitude = SelectedMap.Boundary.NorthWest.Longitude, Latitude = SelectedMap.Boundary.NorthWest.Latitude });
                    result.Add(new Location() { Longitude = SelectedMap.Boundary.SoutEast.Longitude, Latitude = SelectedMap.Boundary.NorthWest.Latitude });
                    result.Add(new Location() { Longitude = SelectedMap.Boundary.SoutEast.Longitude, Latitude = SelectedMap.Boundary.SoutEast.Latitude });
                    result.Add(new Location() { Longitude = SelectedMap.Boundary.NorthWest.Longitude, Latitude = SelectedMap.Boundary.SoutEast.Latitude });
                }
                return result;
            }
        }

        public MapsModuleMainViewLogic()
        {
            // MapCenter must be non-null before any selection, because the nudge reads its
            // Latitude and Longitude.
            MapCenter = new Location();
        }

        /// <summary>
        /// On a background task, shifts the center east by 1e-11 degrees on the UI thread, waits 10
        /// ms, then restores the captured original. The center changes twice and ends where it
        /// began.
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

        private void AddMap()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = true;
            dialog.Filter = "All Image Files | *.img; *.hgt";
            // ShowDialog returns a nullable bool, so cancelling or closing the dialog (false or
            // null) adds nothing.
            if (dialog.ShowDialog() == true)
            {
                foreach (var fileName in dialog.FileNames)
                {
                    CommunicationManager.Instance.AddMapToUpload(fileName);
                }
            }
        }

        private void DeleteMap()
        {
            // Nothing is removed here; the selected map is only handed to the command queue as a
            // DeleteMap command.
            CommMan.AddNewCommandToQueue(new DeleteTrailMapCommand() { Map = SelectedMap, Type = CommandType.DeleteMap });
        }

        private void DeleteAllMap()
        {
            // Queues one separate delete command per map, so three maps produce three queued
            // commands.
            foreach (var map in CommMan.Maps)
            {
                CommMan.AddNewCommandToQueue(new DeleteTrailMapCommand() { Map = map, Type = CommandType.DeleteMap });
            }
        }
    }
}
