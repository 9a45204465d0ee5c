/*
 * Data contract for one position, stored as single-precision Longitude and Latitude of about seven
 * significant digits each.
 */
using System.Runtime.Serialization;

namespace TrailMapManager.Communication
{
    [DataContract]
    public class TrailCoordinate
    {
        [DataMember]
        public float Longitude { get; set; }
        [DataMember]
        public float Latitude { get; set; }
    }
}
