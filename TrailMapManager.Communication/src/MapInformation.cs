/*
 * Data contract that describes one map by file name, free-text description and a bounding
 * TrailBoundary.
 */
using System.Runtime.Serialization;

namespace TrailMapManager.Communication
{
    [DataContract]
    public class MapInformation
    {
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public TrailBoundary Boundary { get; set; }
    }
}
