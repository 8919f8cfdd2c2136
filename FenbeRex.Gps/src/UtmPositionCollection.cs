using System;
using System.Collections;

namespace FenbeRex.Gps
{
    /// <summary>
    /// A containter class for holding instances of the <see cref="UtmPosition"/> type.
    /// </summary>
    public class UtmPositionCollection
        : CollectionBase
    {
        #region Public Properties

        /// <summary>Gets the first <see cref="UtmPosition">position</see> in the collection.</summary>
        public UtmPosition First
        {
            get
            {
                // An empty collection throws ArgumentOutOfRangeException.
                return this[0];
            }
        }

        /// <summary>Gets the last <see cref="UtmPosition">position</see> in the collection.</summary>
        public UtmPosition Last
        {
            get
            {
                // An empty collection throws ArgumentOutOfRangeException.
                return this[List.Count - 1];
            }
        }

        #endregion

        #region Methods

        /// <summary>Adds a <see cref="UtmPosition"/> object to the collection.</summary>
        /// <param name="value">The <see cref="UtmPosition"/> object to add to the collection.</param>
        public virtual int Add(UtmPosition value)
        {
            // InnerList is used directly, so CollectionBase's OnInsert and OnValidate hooks are
            // not raised.
            return InnerList.Add(value);
        }

        /// <summary>Adds a the contents of a collection to the end of the <see cref="UtmPositionCollection"/>.</summary>
        /// <param name="c">A <see cref="ICollection"/> that contains the range of objects to add to the collection.</param>
        public virtual void AddRange(ICollection c)
        {
            // Elements are not type-checked here; anything that is not a UtmPosition fails later
            // at the indexer's cast.
            InnerList.AddRange(c);
        }

        /// <summary>Represents the item at the specified index in the collection.</summary>
        public virtual UtmPosition this[int index]
        {
            get
            {
                return ((UtmPosition)(InnerList[index]));
            }
        }

        /// <summary>
        /// Gets the items in the collection as a standard <see cref="ArrayList"/>.
        /// </summary>
        public ArrayList Items
        {
            get
            {
                // This is the live list, not a copy, and changes made through it alter the
                // collection.
                return InnerList;
            }
        }

        /// <summary>Removes the specified object from the collection.</summary>
        /// <param name="value">The element to remove from the <see cref="UtmPositionCollection"/>.</param>
        public virtual void Remove(UtmPosition value)
        {
            // Walking backwards keeps RemoveAt from shifting elements not yet visited, so every
            // element equal to the value is removed, not just the first.
            for (int index = InnerList.Count - 1; index >= 0; index--)
            {
                UtmPosition item = (UtmPosition)InnerList[index];
                if (item.Equals(value))
                    InnerList.RemoveAt(index);
            }
        }

        /// <summary>Removes the object at the specified index from the collection.</summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public virtual void RemoveAt(int index)
        {
            InnerList.RemoveAt(index);
        }

        /// <summary>Removes a range of objects from the collection.</summary>
        /// <param name="c">A <see cref="ICollection"/> that contains the range of objects to remove from the collection.</param>
        public virtual void RemoveRange(ICollection c)
        {
            // Each element of c is cast to UtmPosition, so other types throw InvalidCastException,
            // and every equal match is removed for each element.
            foreach (UtmPosition position in c)
                this.Remove(position);
        }

        /// <summary>Removes a range of objects from the collection.</summary>
        /// <param name="start">The zero-based starting index of the range of elements to remove.</param>
        /// <param name="count">The number of elements to remove.</param>
        public virtual void RemoveRange(int start, int count)
        {
            InnerList.RemoveRange(start, count);
        }

        /// <summary>Sorts the elements in the entire collection.</summary>
        public virtual void Sort()
        {
            // Without a comparer, every element must implement IComparable, or the sort throws
            // InvalidOperationException.
            InnerList.Sort();
        }

        /// <summary>Sorts the elements in the entire collection using the specified comparer.</summary>
        /// <param name="comparer">The <see cref="IComparer"/> implementation to use when comparing elements.</param>
        public virtual void Sort(IComparer comparer)
        {
            InnerList.Sort(comparer);
        }

        /// <summary>Sorts the elements in a range of elements in the collection using the specified comparer.</summary>
        /// <param name="index">The zero-based starting index of the range to sort.</param>
        /// <param name="count">The number of elements in the range to sort.</param>
        /// <param name="comparer">The <see cref="IComparer"/> implementation to use when comparing elements, or a null reference (Nothing in Visual Basic) to use the default comparer Comparer.Default.</param>
        public virtual void Sort(int index, int count, IComparer comparer)
        {
            InnerList.Sort(index, count, comparer);
        }

        #endregion

        #region Calculated Methods

        /// <summary>
        /// Translates the location of every <see cref="UtmPosition"/> in the collection.
        /// </summary>
        /// <param name="bearing">The direction (or bearing) that the positions will be translated towards.</param>
        /// <param name="distance">The amount, or translated distance, that will be added to the positions.</param>
        public void Translate(Angle bearing, Distance distance)
        {
            foreach (UtmPosition point in this.InnerList)
            {
                point.Translate(bearing, distance);
            }
        }

        /// <summary>
        /// Calculates the minimum amount of <see cref="TimeSpan"/> it would take to travel between
        /// every point in the collection at the specified velocity.
        /// </summary>
        /// <param name="speed">The <see cref="Speed"/> used as a travel velocity for calculation.</param>
        /// <returns>Returns the minimum <see cref="TimeSpan"/> it would take to travel between the registered
        /// <see cref="UtmPosition"/> objects inside of the collection at the specified speed.</returns>
        public TimeSpan MinimumTime(Speed speed)
        {
            double dist, vel;
            dist = this.TotalDistance.ToMeters().Value;
            vel = speed.ToMetersPerSecond().Value;
            // A TimeSpan tick is 100 nanoseconds, so seconds are multiplied by 10,000,000. For
            // example, 1500 m at 5 m/s is 300 s, or 3,000,000,000 ticks. A zero speed, or an empty
            // collection (0/0), gives an infinite or NaN quotient, and Convert.ToInt64 throws
            // OverflowException for it.
            return new TimeSpan(Convert.ToInt64((dist / vel) * 10000000));
        }

        /// <summary>
        /// Calculates the minimum speed that would be required to reach the target in
        /// the amount of time specified.
        /// </summary>
        /// <param name="time">The amount of <see cref="TimeSpan"/> to use for calculating
        /// the minimum <see cref="Speed"/>.</param>
        /// <returns>Returns the minimum amount of <see cref="Speed"/> that would be required to
        /// travel the total amount of <see cref="Distance"/> between the registered
        /// <see cref="UtmPosition"/> objects inside of the collection in the amount of time specified.</returns>
        public Speed MinimumSpeed(TimeSpan time)
        {
            double dist;
            dist = this.TotalDistance.ToMeters().Value;
            // A zero-length time gives an infinite speed, or NaN when the total distance is also
            // zero; no exception is raised here.
            return new Speed(dist / time.TotalSeconds, SpeedUnit.MetersPerSecond);
        }

        /// <summary>
        /// Calculates the total distance of all of the locations within the collection.
        /// </summary>
        public Distance TotalDistance
        {
            get
            {
                UtmPosition lastPosition = null;
                // The sum walks a shallow snapshot, so the list may change during enumeration
                // without breaking it; the positions themselves are still shared.
                ArrayList positionList = (ArrayList)this.InnerList.Clone();

                try
                {
                    double totalDistance = 0.0;

                    // Only consecutive legs in list order are summed, and the last point is not
                    // joined back to the first. Sorting or inserting changes the result, and fewer
                    // than two points give 0 m.
                    foreach (UtmPosition point in positionList)
                    {
                        if (lastPosition != null)
                            totalDistance += lastPosition.DistanceTo(point).ToMeters().Value;

                        lastPosition = point;
                    }

                    return new Distance(totalDistance, DistanceUnit.Meters);
                }
                catch (Exception ex)
                {
                    // Any failure, including an element that is not a UtmPosition, surfaces as a
                    // GpsException carrying the original as its inner exception.
                    throw new GpsException("An error occurred while attempting to calculate the total distance of a UTM position collection.", ex);
                }
            }
        }

        #endregion

        #region Overloaded Methods

        /// <summary>Copies the <see cref="UtmPositionCollection"/> values to a new array.</summary>
        /// <param name="array">The zero-based integer array that is the destination of the elements copied from the <see cref="UtmPositionCollection"/>. The array must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(UtmPosition[] array, int index)
        {
            InnerList.CopyTo(array, index);
        }

        /// <summary>Determines whether a element is in the <see cref="UtmPositionCollection"/>.</summary>
        /// <param name="item">The object to locate in the collection.</param>
        public bool Contains(UtmPosition item)
        {
            return InnerList.Contains(item);
        }

        /// <summary>Returns the zero-based index of the first occurrence of a value in the <see cref="UtmPositionCollection"/>.</summary>
        /// <param name="value">The Object to locate in the collection.</param>
        public int IndexOf(UtmPosition value)
        {
            return InnerList.IndexOf(value);
        }

        /// <summary>Inserts an element into the <see cref="UtmPositionCollection"/> at the specified index.</summary>
        /// <param name="index">The zero-based index at which the value should be inserted.</param>
        /// <param name="value">The UtmPosition to insert into the collection.</param>
        public void Insert(int index, UtmPosition value)
        {
            InnerList.Insert(index, value);
        }

        #endregion
    }
}
