/*
 * Plays the phone's side against the WCF service that CommunicationManager.Instance hosts, calling
 * it through a BasicHttpBinding channel and checking the effect on the shared managers. It covers
 * connecting, polling for queued commands, uploading maps, tracks and points, and downloading a
 * map file in segments. Each test first empties the command queue, because the manager keeps its
 * commands from test to test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using TrailMapManager.Common;
using TrailMapManager.Common.Poi;
using TrailMapManager.Common.Track;
using TrailMapManager.Communication;
using TrailMapManager.Modules.Overview.Logic;
using TrailMapManager.Modules.Track.Logic;
using Xunit;

// The managers are singletons and the service holds one port: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TrailMapManager.Tests
{
    // The phone's side: the service that CommunicationManager.Instance opens from the program's App.config.
    public class PhoneServiceTests
    {
        private readonly CommunicationManager comm = CommunicationManager.Instance;
        /// <summary>
        /// The received-message limit is raised from the binding's 64 KB default to int.MaxValue,
        /// so large replies such as file segments are not rejected.
        /// </summary>
        private readonly ITrailMapCommunication phone = new ChannelFactory<ITrailMapCommunication>(
            new BasicHttpBinding() { MaxReceivedMessageSize = int.MaxValue }, "http://localhost:12345/TrailMapManager").CreateChannel();

        public PhoneServiceTests()
        {
            comm.CommandQueue.Clear();
        }

        [Fact]
        public void ConnectPhone_KeepsTheName_ClearsPoisAndTracks_ThenPollingGivesTheListRequestsInOrder()
        {
            // A leftover point and track let the test see that connecting clears both lists.
            PoiManager.Instance.Points.Add(new PoiPoint());
            TrailTrackManager.Instance.Tracks.Add(new TrailTrack());

            Assert.True(phone.ConnectPhone("Hiker's phone", 1000, 500));

            Assert.Equal("Hiker's phone", comm.PhoneName);
            Assert.Empty(PoiManager.Instance.Points);
            Assert.Empty(TrailTrackManager.Instance.Tracks);
            // Connecting queues three list requests. Each poll hands out the oldest one and lowers
            // PendingCommandsCount by one, and an empty queue gives null.
            foreach (var expected in new[] { CommandType.GetMapList, CommandType.GetPoiList, CommandType.GetTrackList })
            {
                var pending = comm.PendingCommandsCount;
                Assert.Equal(expected, phone.GetNewCommand().Type);
                Assert.Equal(pending - 1, comm.PendingCommandsCount);
            }
            Assert.Null(phone.GetNewCommand());
        }

        [Fact]
        public void UploadMapList_ReplacesTheMaps_AndTheOverviewCountsThem()
        {
            var boundary = new TrailBoundary() { NorthWest = new TrailCoordinate() { Latitude = 47, Longitude = 7 }, SoutEast = new TrailCoordinate() { Latitude = 46, Longitude = 8 } };
            // The second upload replaces the first list rather than adding to it, so only
            // swiss.img remains.
            phone.UploadMapList(new List<MapInformation>() { new MapInformation() { FileName = "alps.img" }, new MapInformation() { FileName = "jura.img" } });
            phone.UploadMapList(new List<MapInformation>() { new MapInformation() { FileName = "swiss.img", Description = "Switzerland", Boundary = boundary } });

            var map = Assert.Single(comm.Maps);
            Assert.Equal("swiss.img", map.FileName);
            Assert.Equal(8, map.Boundary.SoutEast.Longitude);
            // A new overview logic sees the count too, since its CommMan shows the maps that the
            // service received.
            Assert.Equal(1, new OverviewMainViewLogic().CommMan.MapsCount);
        }

        [Fact]
        public void AddedMapFile_ReachesThePhone_WhichDownloadsItInSegments_TheLastOneFinished()
        {
            var file = Path.GetTempFileName();
            // Ten bytes read with length-4 requests give segments at 0, 4 and 8; the last holds
            // two bytes and is the one marked finished.
            var content = Enumerable.Range(0, 10).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(file, content);
            var changed = new List<string>();
            comm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Adding the file raises a PendingCommandsCount change and queues a DownloadMap
            // command that names the file's path on the server.
            comm.AddMapToUpload(file);

            Assert.Contains("PendingCommandsCount", changed);
            var command = Assert.IsType<DownloadMapCommand>(phone.GetNewCommand());
            Assert.Equal(CommandType.DownloadMap, command.Type);
            var received = new List<byte>();
            FileTransferSegment segment;
            // Another program reads the map meanwhile.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                do
                {
                    segment = phone.GetFileSegment(new FileTransferSegmentRequest() { FilePath = command.ServerFilePath, StartIndex = received.Count, Length = 4 });
                    Assert.Equal(received.Count, segment.StartIndex);
                    Assert.Equal(received.Count + 4 > content.Length, segment.isFinish);
                    // Only the first Length bytes of Buffer count as data.
                    received.AddRange(segment.Buffer.Take(segment.Length));
                } while (!segment.isFinish);
            }
            Assert.Equal(content, received);
            File.Delete(file);

            var notOffered = Path.GetTempFileName();
            // A path the program never offered for download is refused with a fault, even though
            // the file exists.
            Assert.ThrowsAny<FaultException>(() => phone.GetFileSegment(new FileTransferSegmentRequest() { FilePath = notOffered, StartIndex = 0, Length = 4 }));
            File.Delete(notOffered);
        }

        [Fact]
        public void UploadedTrack_ArrivesWithItsPoints_BusyUntilUploadTrackFinish()
        {
            var start = new DateTime(2026, 7, 14, 9, 30, 0);
            // Two 32-byte point records, one minute apart; positions are floats, and altitude and
            // speed are doubles.
            var points = Record(start, 46.5f, 7.25f, 1200.5, 1.5).Concat(Record(start.AddMinutes(1), 46.75f, 7.5f, 1250, 2)).ToArray();
            var id = Guid.NewGuid();

            phone.UploadTrackList(new TrailTrackTransfer() { Name = "Ridge", Description = "walk", Distance = 1234.5, Duration = TimeSpan.FromMinutes(1), Id = id, PointDatas = points });

            var track = TrailTrackManager.Instance.Tracks.Last();
            // A new view logic already reports busy, because its IsBusy follows the shared track
            // manager until UploadTrackFinish.
            Assert.True(new TrackMainViewLogic().IsBusy);
            Assert.Equal(new object[] { "Ridge", "walk", 1234.5, TimeSpan.FromMinutes(1), id, "14" }, new object[] { track.Name, track.Description, track.Distance, track.Duration, track.Id, track.Day });
            Assert.Equal(2, track.Points.Count);
            var last = track.Points[1];
            // The values come back from the raw records; the float coordinates 46.75 and 7.5
            // convert to doubles exactly.
            Assert.Equal(new object[] { start.AddMinutes(1), 46.75, 7.5, 1250.0, 2.0 }, new object[] { last.TimeStamp, last.Position.Latitude, last.Position.Longitude, last.Altitude, last.Speed });

            phone.UploadTrackFinish();

            Assert.False(TrailTrackManager.Instance.IsBusy);
        }

        [Fact]
        public void UploadedPoi_IsListedWithItsPosition()
        {
            var id = Guid.NewGuid();

            phone.UploadPoiList(new TrailPoi() { Name = "Hut", Description = "open in summer", Id = id, Position = new TrailCoordinate() { Latitude = 46.5f, Longitude = 7.25f } });

            var poi = PoiManager.Instance.Points.Single(p => p.Id == id);
            // The float coordinates 46.5 and 7.25 convert exactly, so the doubles compare equal.
            Assert.Equal(new object[] { "Hut", "open in summer", 46.5, 7.25 }, new object[] { poi.Name, poi.Description, poi.Position.Latitude, poi.Position.Longitude });
        }

        // One 32-byte point record as the phone sends it and TrailTrackPoint reads it.
        private static byte[] Record(DateTime time, float latitude, float longitude, double altitude, double speed)
        {
            // Fields are written as ticks (8 bytes), longitude then latitude (4 bytes each), then
            // altitude and speed (8 bytes each), in the machine's byte order; longitude comes
            // first even though the parameters list latitude first.
            return BitConverter.GetBytes(time.Ticks).Concat(BitConverter.GetBytes(longitude)).Concat(BitConverter.GetBytes(latitude))
                .Concat(BitConverter.GetBytes(altitude)).Concat(BitConverter.GetBytes(speed)).ToArray();
        }
    }
}
