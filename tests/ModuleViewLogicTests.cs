/*
 * Drives the tab view logics the way their views do, checking what each exposes for binding and
 * which commands each queues on the shared CommunicationManager.Instance. That manager and the
 * point and track managers are singletons, so their state carries from test to test. The
 * constructor empties the command queue, so each test reads only the commands it queued itself.
 */
using Microsoft.Maps.MapControl.WPF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TrailMapManager.Common;
using TrailMapManager.Common.Poi;
using TrailMapManager.Common.Track;
using TrailMapManager.Communication;
using TrailMapManager.Modules.Maps.Logic;
using TrailMapManager.Modules.Overview.Logic;
using TrailMapManager.Modules.Poi.Logic;
using TrailMapManager.Modules.Track.Logic;
using Xunit;

namespace TrailMapManager.Tests
{
    // The tabs' view logics, driven as their views drive them.
    public class ModuleViewLogicTests
    {
        private readonly CommunicationManager comm = CommunicationManager.Instance;

        public ModuleViewLogicTests()
        {
            // Maps, points and tracks left by earlier tests are not cleared here, so the
            // assertions look at the last-added item or at a known reference.
            comm.CommandQueue.Clear();
        }

        [Fact]
        public void Overview_ShowsThisPcsIPv4Address_AndFollowsTheMapCount()
        {
            var overview = new OverviewMainViewLogic();
            var changed = new List<string>();
            // Adding to CommMan.Maps has to raise a MapsCount change on CommMan itself.
            overview.CommMan.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            overview.CommMan.Maps.Add(new MapInformation());

            Assert.Contains("MapsCount", changed);
            // LocalIpAddress must parse as an IPv4 address, not an IPv6 one.
            Assert.Equal(AddressFamily.InterNetwork, IPAddress.Parse(overview.LocalIpAddress).AddressFamily);
        }

        [Fact]
        public void MapsTab_SelectedMapShowsItsFourCorners_DeleteAndDeleteAllQueueDeleteMap()
        {
            var maps = new MapsModuleMainViewLogic();
            comm.Maps.Clear();
            // With an empty map list, both delete commands refuse to run.
            Assert.False(maps.DeleteMapCommand.CanExecute(null));
            Assert.False(maps.DeleteAllMapCommand.CanExecute(null));
            var boundary = new TrailBoundary() { NorthWest = new TrailCoordinate() { Latitude = 47, Longitude = 7 }, SoutEast = new TrailCoordinate() { Latitude = 46, Longitude = 8 } };
            comm.Maps.Add(new MapInformation() { FileName = "swiss.img", Boundary = boundary });
            comm.Maps.Add(new MapInformation() { FileName = "jura.img", Boundary = boundary });

            maps.SelectedMap = comm.Maps[0];

            // The four corners come out clockwise from the north-west and are built from NorthWest
            // and SoutEast alone: NW (47, 7), NE (47, 8), SE (46, 8), SW (46, 7).
            Assert.Equal(new[] { "47 7", "47 8", "46 8", "46 7" }, maps.MapBoundaryLocation.Select(l => l.Latitude + " " + l.Longitude));
            maps.DeleteMapCommand.Execute(null);
            maps.DeleteAllMapCommand.Execute(null);
            var deleted = comm.CommandQueue.Cast<DeleteTrailMapCommand>().ToList();
            Assert.All(deleted, c => Assert.Equal(CommandType.DeleteMap, c.Type));
            // Delete queues the selected map, then Delete all queues each listed map in order, and
            // that list still holds the selected one, so swiss.img appears twice.
            Assert.Equal(new[] { "swiss.img", "swiss.img", "jura.img" }, deleted.Select(c => c.Map.FileName));
        }

        [Fact]
        public void TracksTab_ChartCursorMovesTheMarkerAndShowsSpeedAndAltitude_DeleteQueuesDeleteTrack()
        {
            var tracks = new TrackMainViewLogic();
            var time = new DateTime(2026, 7, 14, 9, 30, 0);
            var position = new Location(46.5, 7.25);
            tracks.ChartData.Add(new TrailTrackPoint() { TimeStamp = time, Position = position, Speed = 5.44, Altitude = 1200.6 });

            // One minute past the only point sets no marker text, so the cursor does not snap to
            // the nearest earlier point.
            tracks.CursorPosition = time.AddMinutes(1);
            Assert.Null(tracks.MarkerSpeedText);
            tracks.CursorPosition = time;

            Assert.Same(position, tracks.MarkerLocation);
            Assert.Same(position, tracks.MapCenter);
            // Speed shows one decimal and altitude none: 5.44 becomes 5.4 in the current culture's
            // format with km/h, and 1200.6 rounds to 1201m.
            Assert.Equal(5.4.ToString() + "km/h", tracks.MarkerSpeedText);
            Assert.Equal("1201m", tracks.MarkerAltitudeText);

            Assert.False(tracks.DeleteTrackCommand.CanExecute(null));
            var track = new TrailTrack() { Id = Guid.NewGuid() };
            tracks.TrailTrackMan.Tracks.Add(track);
            tracks.TrailTrackMan.DeleteTrack(track.Id);
            var command = Assert.IsType<TrailTrackDeleteCommand>(comm.CommandQueue.Single());
            Assert.Equal(new object[] { CommandType.DeleteTrack, track.Id }, new object[] { command.Type, command.Id });
            Assert.DoesNotContain(track, tracks.TrailTrackMan.Tracks);
        }

        [Fact]
        public void PoiTab_NewAtTheMapCentre_EditedAsText_SetToTheCentre_SavedAndDeleted()
        {
            // MapCenter decides where a new point is placed.
            var pois = new PoiMainViewLogic() { MapCenter = new Location(46.5, 7.25) };
            // With no point selected, saving and relocating are disabled.
            Assert.False(pois.SavePoiCommand.CanExecute(null));
            Assert.False(pois.SetPoiLocationCommand.CanExecute(null));

            pois.NewPoiCommand.Execute(null);
            var poi = pois.PoiMan.Points.Last();
            Assert.Equal(new object[] { "New point", 46.5, 7.25 }, new object[] { poi.Name, poi.Position.Latitude, poi.Position.Longitude });

            pois.SelectedPoi = poi;
            Assert.Equal(46.5.ToString(), pois.SelectedLatitude);
            // Coordinates are edited as culture-formatted text; the unparsable longitude east is
            // ignored and the old 7.25 is kept.
            pois.SelectedLatitude = 47.125.ToString();
            pois.SelectedLongitude = "east";
            Assert.Equal(new[] { 47.125, 7.25 }, new[] { poi.Position.Latitude, poi.Position.Longitude });

            pois.NewPoiCommand.Execute(null);
            // The second new point lands at the centre too, and creating it leaves MapCenter where
            // it was.
            Assert.Equal(new[] { 46.5, 46.5 }, new[] { pois.PoiMan.Points.Last().Position.Latitude, pois.MapCenter.Latitude });

            pois.MapCenter = new Location(45, 6);
            // The point moves to the centre (45, 6); editing its latitude afterwards leaves
            // MapCenter at 45, so the point and the centre do not share one Location.
            pois.SetPoiLocationCommand.Execute(poi);
            pois.SelectedLatitude = 44.5.ToString();
            Assert.Equal(45, pois.MapCenter.Latitude);

            pois.SavePoiCommand.Execute(null);
            pois.DeletePoiCommand.Execute(poi);
            var save = Assert.IsType<DownloadTrailPoiCommand>(comm.CommandQueue.Dequeue());
            var delete = Assert.IsType<DeleteTrailPoiCommand>(comm.CommandQueue.Dequeue());
            // The save carries the edited coordinates as floats, 44.5 and 6, and the delete also
            // removes the point from the local list.
            Assert.Equal(new object[] { CommandType.DownloadPoi, poi.Id, 44.5f, 6f }, new object[] { save.Type, save.Poi.Id, save.Poi.Position.Latitude, save.Poi.Position.Longitude });
            Assert.Equal(new object[] { CommandType.DeletePoi, poi.Id }, new object[] { delete.Type, delete.Poi.Id });
            Assert.DoesNotContain(poi, pois.PoiMan.Points);
        }
    }
}
