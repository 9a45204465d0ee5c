/*
 * Defines the command and transfer data contracts. A TrailCommand base carries a CommandType, and
 * five subclasses each add a payload. File segment request and response types and a track transfer
 * record complete the set. The serializer picks the subclass from the runtime object, while Type
 * is a separate field that senders set themselves.
 */
using System;
using System.Runtime.Serialization;

namespace TrailMapManager.Communication
{
    [DataContract]
    [KnownType(typeof(DownloadMapCommand))]
    [KnownType(typeof(TrailTrackDeleteCommand))]
    [KnownType(typeof(DeleteTrailMapCommand))]
    [KnownType(typeof(DownloadTrailPoiCommand))]
    [KnownType(typeof(DeleteTrailPoiCommand))]
    public class TrailCommand
    {
        [DataMember]
        public CommandType Type { get; set; }
    }

    [DataContract]
    public class DownloadTrailPoiCommand : TrailCommand
    {
        [DataMember]
        public TrailPoi Poi { get; set; }
    }

    [DataContract]
    public class DeleteTrailPoiCommand : TrailCommand
    {
        [DataMember]
        public TrailPoi Poi { get; set; }
    }

    [DataContract]
    public class DeleteTrailMapCommand : TrailCommand
    {
        [DataMember]
        public MapInformation Map { get; set; }
    }

    [DataContract]
    public class DownloadMapCommand : TrailCommand
    {
        [DataMember]
        public string ServerFilePath { get; set; }

        [DataMember]
        public string FileName { get; set; }
    }

    [DataContract]
    public class FileTransferSegment
    {
        [DataMember]
        public byte[] Buffer { get; set; }

        [DataMember]
        public bool isFinish { get; set; }

        [DataMember]
        public string ServerFilePath { get; set; }

        [DataMember]
        public int Length { get; set; }

        /// <summary>
        /// StartIndex and Length are int, so segment offsets and sizes cannot exceed int.MaxValue.
        /// </summary>
        [DataMember]
        public int StartIndex { get; set; }

        [DataMember]
        public string FileName { get; set; }
    }

    [DataContract]
    public class FileTransferSegmentRequest
    {
        [DataMember]
        public string FilePath { get; set; }

        [DataMember]
        public int StartIndex { get; set; }

        [DataMember]
        public int Length { get; set; }

        [DataMember]
        public string FileName { get; set; }
    }

    [DataContract]
    public class TrailTrackTransfer
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public TimeSpan Duration { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public double Distance { get; set; }

        /// <summary>
        /// Sent as one opaque byte array; this contract does not define how the points inside it
        /// are encoded.
        /// </summary>
        [DataMember]
        public byte[] PointDatas { get; set; }

        [DataMember]
        public Guid Id { get; set; }
    }

    [DataContract]
    public class TrailTrackDeleteCommand : TrailCommand
    {
        [DataMember]
        public Guid Id { get; set; }
    }

    /// <summary>
    /// Not marked DataContract, so the serializer sends members by name; renaming a member changes
    /// its wire value, while reordering does not.
    /// </summary>
    public enum CommandType
    {
        GetMapList,
        DeleteMap,
        DownloadMap,
        GetTrackList,
        DeleteTrack,
        UploadTrack,
        GetPoiList,
        DeletePoi,
        UploadPoi,
        DownloadPoi
    }
}
