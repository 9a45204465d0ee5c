/*
 * Draws a track's speed and altitude as two polylines scaled to the chart's current size, and lets
 * the mouse pick the recorded point nearest in time. The chart data and the selected time live in
 * TrackMainViewLogic, the DataContext. The view redraws when the logic raises Update or the chart
 * is resized, and it writes the picked timestamp back to CursorPosition.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TrailMapManager.Common.Track;
using TrailMapManager.Modules.Track.Logic;

namespace TrailMapManager.Modules.Track.View
{
    public partial class TrackMainView : UserControl
    {
        private TrackMainViewLogic Logic
        {
            get { return (TrackMainViewLogic)DataContext; }
        }

        public TrackMainView()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                if (Logic != null)
                {
                    Logic.Update += ShowChartData;
                }
            };
            Chart.SizeChanged += (s, e) => ShowChartData();
        }

        private void ShowChartData()
        {
            if (Logic == null)
            {
                return;
            }
            SpeedLine.Points = ChartPoints(p => p.Speed);
            AltitudeLine.Points = ChartPoints(p => p.Altitude);
        }

        private PointCollection ChartPoints(Func<TrailTrackPoint, double> value)
        {
            var points = new PointCollection();
            var data = Logic.ChartData;
            if (data.Count < 2)
            {
                return points;
            }
            double min = data.Min(value), max = data.Max(value);
            // If the series is flat, max minus min is zero and would divide by zero, so range
            // falls back to 1 and every point lies on the top edge. Example: altitudes from 1200
            // to 1300 on a 200-pixel chart put 1250 at y = 200 * 50 / 100 = 100; higher values sit
            // higher because y grows downward.
            double range = max > min ? max - min : 1;
            foreach (var p in data)
            {
                points.Add(new Point(TimeToX(p.TimeStamp), Chart.ActualHeight * (max - value(p)) / range));
            }
            return points;
        }

        private double TimeToX(DateTime time)
        {
            var data = Logic.ChartData;
            var duration = (data.Last().TimeStamp - data[0].TimeStamp).Ticks;
            // Time maps linearly across the width: in a 10-minute track on a 500-pixel chart, a
            // point 2 minutes in lands at x = 100. A zero duration puts every point at x = 0.
            return duration > 0 ? Chart.ActualWidth * (time - data[0].TimeStamp).Ticks / duration : 0;
        }

        private void Chart_MouseMove(object sender, MouseEventArgs e)
        {
            var data = Logic?.ChartData;
            if (data == null || data.Count == 0)
            {
                return;
            }
            double x = e.GetPosition(Chart).X;
            // Points are ordered by the pixel distance of their drawn position from the mouse; on
            // a tie the first in data order wins.
            var picked = data.OrderBy(p => Math.Abs(TimeToX(p.TimeStamp) - x)).First();
            ChartCursor.X1 = ChartCursor.X2 = TimeToX(picked.TimeStamp);
            Logic.CursorPosition = picked.TimeStamp;
        }
    }
}
