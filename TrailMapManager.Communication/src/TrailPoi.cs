/*
 * Data contract for a named point of interest with a TrailCoordinate position, a description and a
 * Guid Id; both POI commands carry a whole TrailPoi, Id included.
 */
using System;
using System.Runtime.Serialization;

namespace TrailMapManager.Communication
{
    [DataContract]
    public class TrailPoi
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public TrailCoordinate Position { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public Guid Id { get; set; }
    }
}
