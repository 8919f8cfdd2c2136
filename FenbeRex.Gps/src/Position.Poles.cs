/*
 * Shared pole positions, flagged immutable so their Latitude and Longitude setters reject changes.
 */
namespace FenbeRex.Gps
{
    /// <version>1.3</version>
    public partial class Position
    {
        public static readonly Position NorthPole = new Position((Latitude)(90d), (Longitude)(0d),true);
        public static readonly Position SouthPole = new Position((Latitude)(-90d),(Longitude)(0d),true);

    }
}
