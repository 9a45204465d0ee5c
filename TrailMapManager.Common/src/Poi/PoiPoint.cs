/*
 * Represents a point of interest with a position, name, description and Guid, each raising change
 * notifications for bindings. It also serves as an equality comparer that treats two points as the
 * same when their Ids match, whatever their names or positions.
 */
using Microsoft.Maps.MapControl.WPF;
using System;
using System.Collections.Generic;

using System.ComponentModel;

namespace TrailMapManager.Common.Poi
{
    public class PoiPoint : BaseViewLogic, IEqualityComparer<PoiPoint>
    {
        private Location _position;
        private string _name;
        private string _description;
        private Guid _id;

        public Location Position
        {
            get { return _position; }
            set
            {
                _position = value;
                NotifyPropertyChanged("Position");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                NotifyPropertyChanged("Description");
            }
        }

        public Guid Id
        {
            get { return _id; }
            set
            {
                _id = value;
                NotifyPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Passing an instance to Distinct or a HashSet removes duplicates by Id; a null argument
        /// throws NullReferenceException.
        /// </summary>
        public bool Equals(PoiPoint x, PoiPoint y)
        {
            return x.Id.Equals(y.Id);
        }

        /// <summary>
        /// Hashes only the Id, so it agrees with Equals.
        /// </summary>
        public int GetHashCode(PoiPoint obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
