/*
 * Service implementation given to the ServiceHost. It holds no state and forwards each phone call
 * to shared singletons: CommunicationManager for the connection, commands, map list and file
 * segments, and the track and POI managers for uploaded data.
 */
using System.Collections.Generic;
using TrailMapManager.Communication;

namespace TrailMapManager.Common
{
    public class TrailMapCommunication : ITrailMapCommunication
    {
        public bool ConnectPhone(string phoneName, long maxSpace, long freeSpace)
        {
            return CommunicationManager.Instance.NewConnection(phoneName, maxSpace, freeSpace);
        }

        public TrailCommand GetNewCommand()
        {
            // Returns null when no command is queued.
            return CommunicationManager.Instance.GetNewCommand();
        }

        public void UploadMapList(List<MapInformation> maps)
        {
            CommunicationManager.Instance.AddMapList(maps);
        }

        public void UploadTrackList(TrailTrackTransfer tracks)
        {
            Track.TrailTrackManager.Instance.AddTrack(tracks);
        }

        public void UploadPoiList(TrailPoi pois)
        {
            Poi.PoiManager.Instance.AddPoint(pois);
        }

        public FileTransferSegment GetFileSegment(FileTransferSegmentRequest request)
        {
            // Throws UnauthorizedAccessException for files not registered for upload.
            return CommunicationManager.Instance.GetFileSegment(request);
        }

        public void UploadTrackFinish()
        {
            Track.TrailTrackManager.Instance.UploadFinished();
        }
    }
}
