/*
 * Holds the one shared list of recorded tracks that views bind to, created on first access.
 * Uploaded tracks become TrailTrack objects whose points are parsed from the transfer's raw point
 * data. AddTrack sets IsBusy and only UploadFinished clears it, so an upload sequence must end
 * with that call. Deleting queues a command for the phone on CommunicationManager.Instance and
 * drops the matching tracks locally.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using TrailMapManager.Communication;

namespace TrailMapManager.Common.Track
{
    public class TrailTrackManager : BaseViewLogic
    {
        private static TrailTrackManager _instance;
        private ObservableCollection<TrailTrack> _tracks;

        public static TrailTrackManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TrailTrackManager();
                }
                return _instance;
            }
        }

        public ObservableCollection<TrailTrack> Tracks
        {
            get
            {
                if (_tracks == null)
                {
                    _tracks = new ObservableCollection<TrailTrack>();
                }
                return _tracks;
            }
        }

        private TrailTrackManager()
        {
        }

        public void AddTrack(TrailTrackTransfer track)
        {
            IsBusy = true;
            var trailTrack = new TrailTrack() { Name = track.Name, Description = track.Description, Duration = track.Duration, Distance = track.Distance, Id = track.Id };
            trailTrack.ParsePointData(track.PointDatas);
            Tracks.Add(trailTrack);
        }

        public void UploadFinished()
        {
            IsBusy = false;
        }

        public void ClearAll()
        {
            Tracks.Clear();
        }

        public void DeleteTrack(Guid id)
        {
            CommunicationManager.Instance.AddNewCommandToQueue(new TrailTrackDeleteCommand() { Id = id, Type = CommandType.DeleteTrack });
            // ToList takes the matches first, because removing from a collection while enumerating
            // it throws; every track with the id is removed, duplicates included.
            foreach (var track in Tracks.Where(t => t.Id == id).ToList())
            {
                Tracks.Remove(track);
            }
        }
    }
}
