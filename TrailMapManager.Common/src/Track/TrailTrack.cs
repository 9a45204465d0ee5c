/*
 * Holds a recorded track as bindable properties, plus a list of points decoded from a packed byte
 * array. Month and day labels for display come from the first point. Each point is a fixed 32-byte
 * record read with BitConverter in the machine's byte order.
 */
using Microsoft.Maps.MapControl.WPF;
using System;
using System.Collections.ObjectModel;

namespace TrailMapManager.Common.Track
{
    public class TrailTrack : BaseViewLogic
    {
        private ObservableCollection<TrailTrackPoint> _points;
        private string _name;
        private string _description;
        private TimeSpan _duration;
        private double _distance;

        public ObservableCollection<TrailTrackPoint> Points
        {
            get
            {
                if (_points == null)
                {
                    _points = new ObservableCollection<TrailTrackPoint>();
                }
                return _points;
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                NotifyPropertyChanged("Description");
            }
        }

        public TimeSpan Duration
        {
            get { return _duration; }
            set
            {
                _duration = value;
                NotifyPropertyChanged("Duration");
            }
        }

        public double Distance
        {
            get { return _distance; }
            set
            {
                _distance = value;
                NotifyPropertyChanged("Distance");
            }
        }

        public string Month
        {
            get
            {
                // The first point's time stamp serves as the track's date, and Month is the
                // current culture's abbreviated month name; with no points, both labels are empty
                // strings.
                if (Points.Count > 0)
                    return Points[0].TimeStamp.ToString("MMM");
                return "";
            }
        }

        public string Day
        {
            get
            {
                if (Points.Count > 0)
                    return Points[0].TimeStamp.Day.ToString();
                return "";
            }
        }

        public Guid Id { get; set; }

        public void ParsePointData(byte[] data)
        {
            // Trailing bytes that do not fill a whole record are ignored, so 70 bytes yield 2
            // points; new points are appended to any already present.
            int nbPoints = data.Length / 32;
            for (int i = 0; i < nbPoints; i++)
            {
                Points.Add(new TrailTrackPoint(data, i * 32));
            }
        }
    }

    public class TrailTrackPoint
    {
        public DateTime TimeStamp { get; set; }
        public Location Position { get; set; }
        public double Altitude { get; set; }
        public double Speed { get; set; }

        public TrailTrackPoint() { }

        public TrailTrackPoint(byte[] data, int index)
        {
            // Record layout: bytes 0-7 hold ticks, 8-11 longitude and 12-15 latitude as floats,
            // 16-23 altitude and 24-31 speed as doubles. Location takes latitude first, which is
            // why the offsets appear swapped.
            TimeStamp = new DateTime(BitConverter.ToInt64(data, index));
            Position = new Location(BitConverter.ToSingle(data, index + 12), BitConverter.ToSingle(data, index + 8));
            Altitude = BitConverter.ToDouble(data, index + 16);
            Speed = BitConverter.ToDouble(data, index + 24);
        }
    }
}
