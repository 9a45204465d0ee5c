/*
 * Data contract holding two TrailCoordinate corners, NorthWest and SoutEast, that together bound
 * an area.
 */
using System.Runtime.Serialization;

namespace TrailMapManager.Communication
{
    [DataContract]
    public class TrailBoundary
    {
        [DataMember]
        public TrailCoordinate NorthWest { get; set; }
        [DataMember]
        public TrailCoordinate SoutEast { get; set; }
    }
}
