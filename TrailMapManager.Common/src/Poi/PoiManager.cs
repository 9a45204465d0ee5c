/*
 * Holds the one shared list of points of interest that views bind to, and relays point edits to
 * the phone. Points arrive as TrailPoi transfer objects and are stored as PoiPoint with a map
 * Location. Saving or deleting converts a point back to TrailPoi and queues a command on
 * CommunicationManager.Instance, which delivers it later rather than at once. The instance and its
 * list are each created on first access, with no locking.
 */
using Microsoft.Maps.MapControl.WPF;
using System.Collections.ObjectModel;
using TrailMapManager.Communication;

namespace TrailMapManager.Common.Poi
{
    public class PoiManager : BaseViewLogic
    {
        private static PoiManager _instance;
        private ObservableCollection<PoiPoint> _points;

        public static PoiManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PoiManager();
                }
                return _instance;
            }
        }

        public ObservableCollection<PoiPoint> Points
        {
            get
            {
                if (_points == null)
                {
                    _points = new ObservableCollection<PoiPoint>();
                }
                return _points;
            }
        }

        private PoiManager()
        {
        }

        public void AddPoint(TrailPoi poi)
        {
            // Latitude and longitude are copied from the transfer coordinate into the Location's
            // doubles; ToTrailPoi casts them back to float.
            Points.Add(new PoiPoint() { Name = poi.Name, Description = poi.Description, Id = poi.Id, Position = new Location(poi.Position.Latitude, poi.Position.Longitude) });
        }

        public void ClearAll()
        {
            Points.Clear();
        }

        public void SavePoiToPhone(PoiPoint poi)
        {
            CommunicationManager.Instance.AddNewCommandToQueue(new DownloadTrailPoiCommand() { Poi = ToTrailPoi(poi), Type = CommandType.DownloadPoi });
        }

        public void DeletePoi(PoiPoint poi)
        {
            CommunicationManager.Instance.AddNewCommandToQueue(new DeleteTrailPoiCommand() { Poi = ToTrailPoi(poi), Type = CommandType.DeletePoi });
            // The point leaves the local list at once, whether or not the phone has yet received
            // the queued delete.
            Points.Remove(poi);
        }

        private static TrailPoi ToTrailPoi(PoiPoint poi)
        {
            return new TrailPoi() { Name = poi.Name, Description = poi.Description, Id = poi.Id, Position = new TrailCoordinate() { Latitude = (float)poi.Position.Latitude, Longitude = (float)poi.Position.Longitude } };
        }
    }
}
