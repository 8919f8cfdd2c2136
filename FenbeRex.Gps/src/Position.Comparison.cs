using System;

namespace FenbeRex.Gps
{
    public partial class Position
    {
        ///<summary>
        ///This method compares a given latitude and longitude combination to the current position.
        ///</summary>
        ///<version>1.3</version>
        public bool Equals(Latitude latitude, Longitude longitude)
        {
            // Both axes are compared to four decimal places. The non-short-circuit & always runs
            // both comparisons, and both must match.
            return this.Latitude.Equals(latitude, 4) & this.Longitude.Equals(longitude, 4);
        }

        ///<summary>
        ///This method compares a given latitude and longitude combination to the current position.
        ///</summary>
        ///<version>1.3</version>
        public bool Equals(Latitude latitude, Longitude longitude, int decimals)
        {
            return this.Latitude.Equals(latitude, decimals) & this.Longitude.Equals(longitude, decimals);
        }

        ///<summary>
        ///This method compares the current position to a given position.
        ///</summary>
        ///<version>1.3</version>
        public bool Equals(Position value)
        {
            return Equals(value, 4);
        }

        ///<summary>
        ///This method compares the current position to a given position.
        ///</summary>
        ///<version>1.3</version>
        public bool Equals(Position value, int decimals)
        {
            // A null position is never equal, and its coordinates are read only after that check.
            return (value != null) && (this.Latitude.Equals(value.Latitude, decimals) & this.Longitude.Equals(value.Longitude, decimals));
        }

        public override bool Equals(object value)
        {
            // Null and non-Position values give false; positions compare at four decimal places.
            return (value is Position) && Equals((Position)value);
        }
        
        public override int GetHashCode()
        {
            return (this.Latitude.GetHashCode() * 90) + (this.Longitude.GetHashCode());
        }
    }
}
