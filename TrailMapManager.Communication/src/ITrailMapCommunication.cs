/*
 * Declares the WCF service contract for exchanging connection details, pending commands, map
 * lists, file segments, tracks and points of interest. Each member carries OperationContract, so
 * each one is callable remotely.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace TrailMapManager.Communication
{
    [ServiceContract]
    public interface ITrailMapCommunication
    {
        [OperationContract]
        bool ConnectPhone(string phoneName, long maxSpace, long freeSpace);

        /// <summary>
        /// Declared as the TrailCommand base; the KnownType list on that class lets its derived
        /// commands be returned here.
        /// </summary>
        [OperationContract]
        TrailCommand GetNewCommand();

        [OperationContract]
        void UploadMapList(List<MapInformation> maps);

        [OperationContract]
        FileTransferSegment GetFileSegment(FileTransferSegmentRequest request);

        [OperationContract]
        void UploadTrackList(TrailTrackTransfer tracks);

        [OperationContract]
        void UploadTrackFinish();

        [OperationContract]
        void UploadPoiList(TrailPoi pois);
    }
}
