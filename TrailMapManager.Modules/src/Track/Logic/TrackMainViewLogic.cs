/*
 * Backs the track screen. It draws the selected track as a line of positions, builds a chart
 * series of its points with speed in km/h, and moves a marker to the point under the chart cursor.
 * Selecting a track rebuilds the chart data on the thread pool, publishes it on the UI thread, and
 * then raises Update so the view can redraw. Results for a track that is no longer selected are
 * dropped. The busy state combines this screen's own flag with the shared track manager's.
 */
using Microsoft.Maps.MapControl.WPF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using TrailMapManager.Common;
using TrailMapManager.Common.Track;

namespace TrailMapManager.Modules.Track.Logic
{
    public class TrackMainViewLogic : BaseViewLogic
    {
        public delegate void UpdateDelegate();
        
        /// <summary>
        /// Reads true when either this logic or the track manager is busy. The setter touches only
        /// the local flag, so setting false does not guarantee that false is read back.
        /// </summary>
        public override bool IsBusy
        {
            get
            {
                return base.IsBusy | TrailTrackMan.IsBusy;
            }
            set
            {
                base.IsBusy = value;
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

        /// <summary>
        /// After construction this class only clears and refills the list in place, so anyone
        /// holding the reference sees new data. The Update event marks each refill.
        /// </summary>
        public List<TrailTrackPoint> ChartData;
        
        public TrailTrackManager TrailTrackMan
        {
            get
            {
                return TrailTrackManager.Instance;
            }
        }

        private TrailTrack _selectedTrack;
        public TrailTrack SelectedTrack
        {
            get { return _selectedTrack; }
            set
            {
                _selectedTrack = value;
                NotifyPropertyChanged("SelectedTrack");
                // TrackPoints is computed on each read, so its change is announced here
                // explicitly.
                NotifyPropertyChanged("TrackPoints");
                MoveCenterLittleBit();
                UpdateDiagramData();
            }
        }

        private Location _markerLocation;
        public Location MarkerLocation
        {
            get { return _markerLocation; }
            set
            {
                _markerLocation = value;
                NotifyPropertyChanged("MarkerLocation");
            }
        }


        private string _markerSpeedText;
        public string MarkerSpeedText
        {
            get { return _markerSpeedText; }
            set
            {
                _markerSpeedText = value;
                NotifyPropertyChanged("MarkerSpeedText");
            }
        }

        private string _markerAltitudeText;
        public string MarkerAltitudeText
        {
            get { return _markerAltitudeText; }
            set
            {
                _markerAltitudeText = value;
                NotifyPropertyChanged("MarkerAltitudeText");
            }
        }

        private DateTime _cursorPosition;
        public DateTime CursorPosition
        {
            get { return _cursorPosition; }
            set
            {
                _cursorPosition = value;
                NotifyPropertyChanged("CursorPosition");
                // Points are matched by comparing the string forms of their timestamps, so a match
                // is only as precise as that formatting. The first match wins, and no match leaves
                // the marker and texts as they were.
                var toUpdate = ChartData.Where((ttp) => ttp.TimeStamp.ToString().Equals(value.ToString())).FirstOrDefault();
                if (toUpdate != null)
                {
                    MarkerLocation = toUpdate.Position;
                    MapCenter = toUpdate.Position;
                    // Speed is already in km/h from UpdateDiagramData: 12.345 shows as "12.3km/h",
                    // and an altitude of 431.6 as "432m".
                    MarkerSpeedText = Math.Round(toUpdate.Speed, 1).ToString() + "km/h";
                    MarkerAltitudeText = Math.Round(toUpdate.Altitude, 0).ToString() + "m";
                }
            }
        }

        private RelayCommand _deleteTrackCommand;
        public RelayCommand DeleteTrackCommand
        {
            get { return _deleteTrackCommand ?? (_deleteTrackCommand = new RelayCommand(() => DeleteTrack(SelectedTrack), () => SelectedTrack != null)); }
        }

        public TrackMainViewLogic()
        {
            // ChartData must exist before CursorPosition or a selection is set, because both use
            // it without a null check.
            ChartData = new List<TrailTrackPoint>();
            MapCenter = new Location();
            MarkerLocation = new Location();
        }

        /// <summary>
        /// Rebuilt from the selected track on every read; it is empty when no track is selected.
        /// </summary>
        public LocationCollection TrackPoints
        {
            get
            {
                var result = new LocationCollection();
                if (SelectedTrack != null)
                {
                    foreach (var p in SelectedTrack.Points)
                    {
                        result.Add(p.Position);
                    }
                }
                return result;
            }
        }

        private void UpdateDiagramData()
        {
            // Cleared at once, so the chart never shows the previous track's data while the new
            // data is being built.
            ChartData.Clear();
            if (SelectedTrack == null)
            {
                return;
            }
            // The track is captured so the worker keeps using the same reference even if the
            // selection changes meanwhile.
            var track = SelectedTrack;
            ThreadPool.QueueUserWorkItem((a) =>
            {
                var points = new List<TrailTrackPoint>();
                foreach (var tp in track.Points)
                {
                    if(double.IsNaN(tp.Speed))
                    {
                        // NaN speeds are set to 0 on the track's own points, not only on the copy,
                        // before the conversion below.
                        tp.Speed = 0;
                    }
                    // Copies each point with its speed multiplied by 3.6, which turns m/s into
                    // km/h: 5 m/s becomes 18 km/h.
                    points.Add(new TrailTrackPoint() { Altitude = tp.Altitude, Position = tp.Position, Speed = tp.Speed * 3.6, TimeStamp = tp.TimeStamp });
                }
            
                Application.Current.Dispatcher.BeginInvoke((Action) (() => {
                    // A newer selection makes this result stale, so it is discarded. The Clear
                    // below also stops two runs for the same track from appending their points
                    // twice.
                    if (track != SelectedTrack)
                    {
                        return;
                    }
                    ChartData.Clear();
                    ChartData.AddRange(points);
                    NotifyUpdate();
                }));
            });
        }


        private void DeleteTrack(TrailTrack track)
        {
            // Deletes by Id through the manager singleton. The command enables this only while a
            // track is selected.
            TrailTrackManager.Instance.DeleteTrack(track.Id);
        }

        /// <summary>
        /// Raised on the UI thread after ChartData has been refilled for the still-selected track.
        /// </summary>
        public event UpdateDelegate Update;


        private void NotifyUpdate()
        {
            if (Update != null)
            {
                Update();
            }
        }
        /// <summary>
        /// Runs off the UI thread so the 10 ms wait does not block it. MapCenter moves east by
        /// 1e-11 degrees and then back to its captured value, giving two change notices.
        /// </summary>
        private void MoveCenterLittleBit()
        {
            new System.Threading.Tasks.Task(() =>
            {
                var oldCenter = MapCenter;
                var newCenter = new Microsoft.Maps.MapControl.WPF.Location(MapCenter.Latitude, MapCenter.Longitude+0.00000000001);
                InvokeOnMainThread(() => {MapCenter = newCenter;});
                System.Threading.Thread.Sleep(10);
                InvokeOnMainThread(() => MapCenter = oldCenter);
            }).Start();
        }

    }
}
