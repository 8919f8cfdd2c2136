using System;
using System.Collections;
using System.Text;

namespace FenbeRex.Gps
{
    /// <summary>
    /// Fixed-size collection of sixteen Satellite slots that are created once and never replaced.
    /// It re-raises each satellite's change events as its own, and separately holds the active,
    /// tracked and fixed counts that the owning code pushes in through the internal setters.
    /// </summary>
    public sealed class SatelliteCollection : System.Collections.CollectionBase
    {
        #region Events


        /// <summary>
        /// Occurs when the pseudo random code for a <see cref="Satellite"/>
        /// in this collection changes.
        /// </summary>
        /// <remarks>
        /// Use the SatelliteEventArgs.Item property to get the <see cref="Satellite"/>
        /// in the collection that raised the event.
        /// </remarks>
        public event SatelliteEventHandler PseudoRandomCodeChanged;

        /// <summary>
        /// Occurs when the azimuth of a <see cref="Satellite"/>
        /// in this collection changes.
        /// </summary>
        /// <remarks>
        /// Use the SatelliteEventArgs.Item property to get the <see cref="Satellite"/>
        /// in the collection that raised the event.
        /// </remarks>
        public event SatelliteEventHandler AzimuthChanged;

        /// <summary>
        /// Occurs when the elevation of a <see cref="Satellite"/>
        /// in this collection changes.
        /// </summary>
        /// <remarks>
        /// Use the SatelliteEventArgs.Item property to get the <see cref="Satellite"/>
        /// in the collection that raised the event.
        /// </remarks>
        public event SatelliteEventHandler ElevationChanged;

        /// <summary>
        /// Occurs when the signal to noise ratio for a <see cref="Satellite"/>
        /// in this collection changes.
        /// </summary>
        /// <remarks>
        /// Use the SatelliteEventArgs.Item property to get the <see cref="Satellite"/>
        /// in the collection that raised the event.
        /// </remarks>
        public event SatelliteEventHandler SignalToNoiseRatioChanged;

        /// <summary>
        /// Occurs when an application event handler for one of the count
        /// change events raises an error.
        /// </summary>
        public event ErrorEventHandler ErrorOccurred;

        /// <summary>
        /// Occurs when a <see cref="Satellite"/> has become a part of a 
        /// 3D-fix.
        /// </summary>
        /// <remarks>
        /// Use the SatelliteEventArgs.Item property to get the <see cref="Satellite"/>
        /// in the collection that raised the event.
        /// </remarks>
        public event SatelliteEventHandler FixObtained;

        /// <summary>
        /// Occurs when a <see cref="Satellite"/> has dropped off from a 
        /// 3D-fix.
        /// </summary>
        /// <remarks>
        /// Use the SatelliteEventArgs.Item property to get the <see cref="Satellite"/>
        /// in the collection that raised the event.
        /// </remarks>
        public event SatelliteEventHandler FixLost;

        /// <summary>
        /// Occurs when the number of fixed satellites
        /// in this collection changes.
        /// </summary>
        /// <remarks>
        /// Use the SatelliteCountEventArgs.Value property to get the satellite
        /// count in the FixedCount collection.
        /// </remarks>
        public event SatelliteCountEventHandler FixedCountChanged;

        /// <summary>
        /// Occurs when the number of <see cref="Satellite"/>
        /// in this collection changes.
        /// </summary>
        /// <remarks>
        /// Use the SatelliteCountEventArgs.Value property to get the satellite
        /// count in the ActiveCount collection.
        /// </remarks>
        public event SatelliteCountEventHandler ActiveCountChanged;

        /// <summary>
        /// Occurs when the number of satellites in this collection
        /// that are being tracked changes.
        /// </summary>
        /// <remarks>
        /// Use the SatelliteCountEventArgs.Value property to get the satellite
        /// count in the TrackedCount collection.
        /// </remarks>
        public event SatelliteCountEventHandler TrackedCountChanged;

        #endregion

        #region Local variables

        /// <summary>
        /// These three counts are stored as reported. They are never computed from the slots, so
        /// ActiveCount can differ from Items.Count. Each starts at 0, which means a first report of
        /// 0 raises no event.
        /// </summary>
        private int lActiveCount = 0;
        private int lTrackedCount = 0;
        private int lFixedCount = 0;

        #endregion

        #region Constructor

        /// <summary>
        /// Internal, so only the library creates the collection. Field initializers run before this
        /// body, so Satellite1 to Satellite16 already exist when they are added and subscribed
        /// below.
        /// </summary>
        internal SatelliteCollection()
        {
            // The satellite list is fixed at 16 satellites
            base.List.Add(Satellite1); base.List.Add(Satellite2); base.List.Add(Satellite3);
            // Insertion order fixes slot positions: Satellite1 is index 0 and Satellite16 is index
            // 15. this[int], CopyTo and IndexOf all depend on this order.
            base.List.Add(Satellite4); base.List.Add(Satellite5); base.List.Add(Satellite6);
            base.List.Add(Satellite7); base.List.Add(Satellite8); base.List.Add(Satellite9);
            base.List.Add(Satellite10); base.List.Add(Satellite11); base.List.Add(Satellite12);
            base.List.Add(Satellite13); base.List.Add(Satellite14); base.List.Add(Satellite15);
            base.List.Add(Satellite16);

            // Each satellite gets exactly one subscription per event. Subscribing a second time
            // would make the collection re-raise that satellite's event twice.
            Satellite1.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite2.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite3.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite4.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite5.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite6.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite7.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite8.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite9.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite10.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite11.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite12.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite13.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite14.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite15.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);
            Satellite16.AzimuthChanged += new SatelliteEventHandler(Satellite_AzimuthChanged);

            Satellite1.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite2.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite3.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite4.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite5.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite6.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite7.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite8.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite9.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite10.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite11.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite12.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite13.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite14.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite15.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);
            Satellite16.ElevationChanged += new SatelliteEventHandler(Satellite_ElevationChanged);

            Satellite1.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite2.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite3.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite4.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite5.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite6.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite7.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite8.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite9.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite10.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite11.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite12.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite13.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite14.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite15.FixLost += new SatelliteEventHandler(Satellite_FixLost);
            Satellite16.FixLost += new SatelliteEventHandler(Satellite_FixLost);

            Satellite1.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite2.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite3.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite4.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite5.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite6.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite7.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite8.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite9.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite10.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite11.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite12.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite13.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite14.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite15.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);
            Satellite16.FixObtained += new SatelliteEventHandler(Satellite_FixObtained);

            Satellite1.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite2.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite3.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite4.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite5.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite6.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite7.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite8.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite9.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite10.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite11.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite12.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite13.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite14.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite15.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);
            Satellite16.PseudoRandomCodeChanged += new SatelliteEventHandler(Satellite_PseudoRandomCodeChanged);

            Satellite1.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite2.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite3.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite4.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite5.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite6.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite7.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite8.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite9.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite10.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite11.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite12.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite13.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite14.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite15.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
            Satellite16.SignalToNoiseRatioChanged += new SatelliteEventHandler(Satellite_SignalToNoiseRatioChanged);
        }
        /// <summary>
        /// Each slot object lives for the life of the collection. The subscriptions made in the
        /// constructor point at these instances, so replacing a field later would leave the new
        /// object unsubscribed and out of the list.
        /// </summary>
        private Satellite Satellite1 = new Satellite(0);
        private Satellite Satellite2 = new Satellite(1);
        private Satellite Satellite3 = new Satellite(2);
        private Satellite Satellite4 = new Satellite(3);
        private Satellite Satellite5 = new Satellite(4);
        private Satellite Satellite6 = new Satellite(5);
        private Satellite Satellite7 = new Satellite(6);
        private Satellite Satellite8 = new Satellite(7);
        private Satellite Satellite9 = new Satellite(8);
        private Satellite Satellite10 = new Satellite(9);
        private Satellite Satellite11 = new Satellite(10);
        private Satellite Satellite12 = new Satellite(11);
        private Satellite Satellite13 = new Satellite(12);
        private Satellite Satellite14 = new Satellite(13);
        private Satellite Satellite15 = new Satellite(14);
        private Satellite Satellite16 = new Satellite(15);


        #endregion

        #region Methods


        /// <summary>
        /// Does nothing, as the SatelliteCollection is managed internally.
        /// </summary>
        /// <exception cref="GpsException">Always.</exception>
        public new void Clear()
        {
            // Throws rather than clearing, because the sixteen slots and their event wiring are
            // set up only in the constructor and nothing re-adds them.
            throw new GpsException("The satellites collection is managed internally and cannot be cleared.");
        }

        /// <summary>
        /// Stores the new value before raising TrackedCountChanged, so a handler that reads
        /// TrackedCount sees the new count. A repeated value returns early and raises nothing.
        /// Values are not range-checked.
        /// </summary>
        internal void SetTrackedCount(int value)
        {
            // Exit if nothing has changed
            if (lTrackedCount == value) return;
            
            // Update the value
            lTrackedCount = value;

            // Raise the event
            try
            {
                // An exception from an application handler is wrapped in a GpsException and passed
                // to ErrorOccurred, so it does not reach the code that reported the count. With no
                // ErrorOccurred subscriber it is dropped. An exception thrown by an ErrorOccurred
                // handler is not caught here.
                if (TrackedCountChanged != null)
                    TrackedCountChanged.Invoke(
                        this,
                        new SatelliteCountEventArgs(
                            SatelliteCountType.TrackedCount,
                            lTrackedCount));
            }
            catch (Exception ex)
            {
                if (ErrorOccurred != null)
                    ErrorOccurred.Invoke(
                        this,
                        new ErrorEventArgs(
                            new GpsException("User application raised an error during a GPS event handler.", ex)));
            }
        }

        /// <summary>
        /// Same pattern as SetTrackedCount: the event fires only on an actual change, and only
        /// after lActiveCount holds the new value.
        /// </summary>
        internal void SetActiveCount(int value)
        {
            // Exit if nothing has changed
            if (lActiveCount == value) return;
            
            // Update the value
            lActiveCount = value;

            // Raise the event
            try
            {
                if (ActiveCountChanged != null)
                    ActiveCountChanged.Invoke(
                        this,
                        new SatelliteCountEventArgs(
                            SatelliteCountType.ActiveCount,
                            lActiveCount));
            }
            catch (Exception ex)
            {
                if (ErrorOccurred != null)
                    ErrorOccurred.Invoke(
                        this,
                        new ErrorEventArgs(
                            new GpsException("User application raised an error during a GPS event handler.", ex)));
            }
        }

        /// <summary>
        /// Same pattern as SetTrackedCount for the fixed count. Going from 4 to 4 raises nothing,
        /// while going from 4 to 5 raises one FixedCountChanged carrying 5.
        /// </summary>
        internal void SetFixedCount(int value)
        {
            // Exit if nothing has changed
            if (lFixedCount == value) return;
            
            // Update the value
            lFixedCount = value;

            // Raise the event
            try
            {
                if (FixedCountChanged != null)
                    FixedCountChanged.Invoke(
                        this,
                        new SatelliteCountEventArgs(
                            SatelliteCountType.FixedCount,
                            lFixedCount));
            }
            catch (Exception ex)
            {
                if (ErrorOccurred != null)
                    ErrorOccurred.Invoke(
                        this,
                        new ErrorEventArgs(
                            new GpsException("User application raised an error during a GPS event handler.", ex)));
            }
        }


        #endregion

        #region Event Handlers

        /// <summary>
        /// These forwarders pass the originating Satellite as sender, not this collection, and pass
        /// the satellite's own event args unchanged. They have no try/catch, so an exception from a
        /// subscriber propagates back into the Satellite that raised the event, unlike the count
        /// events above.
        /// </summary>
        private void Satellite_AzimuthChanged(object sender, SatelliteEventArgs e)
        {
            if (AzimuthChanged != null)
                AzimuthChanged.Invoke(sender, e);
        }

        private void Satellite_ElevationChanged(object sender, SatelliteEventArgs e)
        {
            if (ElevationChanged != null)
                ElevationChanged.Invoke(sender, e);
        }

        private void Satellite_FixLost(object sender, SatelliteEventArgs e)
        {
            if (FixLost != null)
                FixLost.Invoke(sender, e);
        }

        private void Satellite_FixObtained(object sender, SatelliteEventArgs e)
        {
            if (FixObtained != null)
                FixObtained.Invoke(sender, e);
        }

        private void Satellite_PseudoRandomCodeChanged(object sender, SatelliteEventArgs e)
        {
            if (PseudoRandomCodeChanged != null)
                PseudoRandomCodeChanged.Invoke(sender, e);
        }

        private void Satellite_SignalToNoiseRatioChanged(object sender, SatelliteEventArgs e)
        {
            if (SignalToNoiseRatioChanged != null)
                SignalToNoiseRatioChanged.Invoke(sender, e);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the total number of satellites active on the
        /// <see cref="Gps"/> unit.
        /// </summary>
        /// <returns>
        ///		The total number of active <see cref="Satellite"/> records
        ///		last reported to this collection.
        ///	</returns>
        public int ActiveCount
        {
            get { return lActiveCount; }
        }

        /// <summary>
        /// Returns the total number of <see cref="Satellite"/> records in the 
        /// collection referenced by a 3D-fix.
        /// </summary>
        /// <value>
        ///		The total number of <see cref="Satellite"/> records in the collection 
        ///		referenced by a 3D-fix.
        ///	</value>
        public int FixedCount
        {
            get { return lFixedCount; }
        }

        /// <summary>
        /// Gets a <i>Satellite</i> instance by its position in the
        /// collection.
        /// </summary>
        public Satellite this[int index]
        {
            // The index covers all sixteen slots, vacant ones included, so this[i] and Items[i]
            // can refer to different satellites.
            get
            {
                try
                {
                    // Any failure here, such as an index below 0 or above 15, surfaces as
                    // IndexOutOfRangeException and the original exception is not kept.
                    return (Satellite)base.InnerList[index];
                }
                catch(Exception)
                {
                    throw new System.IndexOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Gets a <i>Satellite</i> instance from the collection by its PRC
        /// number.
        /// </summary>
        public Satellite ItemByPrc(int prc)
        {
            // Searches Items, so only slots with a positive PseudoRandomCode are candidates.
            // Returns null when none matches, including when every slot is vacant.
            foreach (Satellite satellite in Items)
            {
                if (satellite.Equals(prc))
                {
                    return satellite;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns an array of all the <see cref="Satellite"/> objects withing
        /// the collection that have valid data.
        /// </summary>
        /// <value>
        ///		An <see cref="System.Collections.ArrayList"/> of <see cref="Satellite"/>
        ///		objects withing the collection that have valid data.
        ///	</value>
        /// <remarks>
        ///		<para>
        ///			The collection will contain 16 satellites at all times, however
        ///			there could be vacant locations within the collection if the
        ///			GPS unit is not talking to all 16 satellites.  This property assemble
        ///			a new collection that only counts the satellites that the GPS
        ///			is communicating with.
        ///		</para>
        /// </remarks>
        public System.Collections.ArrayList Items
        {
            // Builds a new ArrayList on every read. Adding to or removing from the result does not
            // change the collection, but its elements are the same Satellite objects held in the
            // slots.
            get 
            { 
                // Create a new array list
                ArrayList satellites = new ArrayList();

                // Add all the satellites
                foreach(Satellite satellite in this.InnerList)
                {
                    // A slot counts as in use only when its PseudoRandomCode is above zero; a zero
                    // or negative code leaves it out.
                    if(satellite.PseudoRandomCode > 0)
                        satellites.Add(satellite);
                }
                
                // Return the array list
                return satellites;
            }
        }

        /// <summary>
        /// Returns a <see cref="String"/> representing the satellites in a Nmea 
        /// string format.
        /// </summary>
        /// <returns>
        ///		A <see cref="String"/> representing the <see cref="Satellite"/>
        ///		objects this satellite list refernces
        ///		otherwise, a <see cref="String.Empty"/>.
        ///	</returns>
        public override System.String ToString()
        {
            // Produces one line per in-use satellite, each ending in "\n", including the last.
            // With two in-use satellites the result is two lines followed by a trailing newline.
            // With none it is an empty string.
            StringBuilder retValue = new StringBuilder();

            // Write the records each on its own line
            foreach (Satellite satellite in Items)
            {
                if (satellite.PseudoRandomCode != 0)
                    retValue.Append(satellite.ToString() + "\n");
            }

            return retValue.ToString();
        }

        /// <summary>
        /// Returns the number of satellites being tracked by the
        /// <see cref="Gps"/> unit.
        /// </summary>
        /// <returns>
        ///		The number of tracked satellites last reported to this collection.
        ///	</returns>
        public int TrackedCount
        {
            get { return lTrackedCount; }
        }

        /// <summary>
        /// Sums SignalToNoiseRatio.Value over in-use satellites only, and returns 0 when none is in
        /// use. For example, three in-use satellites reporting 30, 25 and 40 give 95.
        /// </summary>
        internal int TotalSignalStrength
        {
            get
            {
                int retValue = 0;

                foreach (Satellite satellite in this.Items)
                    retValue += satellite.SignalToNoiseRatio.Value;

                return retValue;
            }
        }

        /// <summary>
        /// Copies the entire collection to a compatible one-dimensional array,
        /// starting at the specified index of the target array.
        /// </summary>
        /// <param name="array">
        ///		<para>
        ///			The one-dimensional <see cref="Array"/> that is the destination of the elements
        ///			copied from collection. The <see cref="Array"/> must have zero-based indexing.
        ///		</para>
        ///	</param>
        /// <param name="index">
        ///		<para>
        ///			The zero-based index in <i>array</i> at which copying begins.
        ///		</para>
        ///	</param>
        /// <remarks>
        ///		<para>
        ///			Copies the entire collection to a compatible one-dimensional array,
        ///			starting at the specified index of the target array.
        ///		</para>
        /// </remarks>
        public void CopyTo(Satellite[] array, int index)
        {
            // Copies all sixteen slots, vacant ones included, in slot order. The target needs room
            // for sixteen elements starting at index, or ArrayList.CopyTo throws.
            base.InnerList.CopyTo(array, index);
        }

        /// <summary>
        /// Determines whether the collection contains the specific element. 
        /// </summary>
        /// <param name="item">
        ///		<para>
        ///		The object to locate in the collection.
        ///		</para>
        /// </param>
        /// <returns>
        ///		<b>true</b> if <i>item</i> is found in the collection; 
        ///		otherwise, <b>false</b>. 
        ///	</returns>
        /// <remarks>
        ///		<para>
        ///			Uses the default comparer to see if <i>item</i> exists in the collection.
        ///		</para>
        /// </remarks>
        public bool Contains(Satellite item)
        {
            // Checks all sixteen slots, vacant ones included, using the Satellite's Equals. No
            // slot is ever null, so passing null returns false.
            return base.InnerList.Contains(item);
        }

        /// <summary>
        /// Searches the collection for the specific element and returns the
        /// zero-based index of the first occurrence within the collection.
        /// </summary>
        /// <param name="value">
        ///		The <see cref="Satellite"/> to locate in the collection. The value
        ///		should not be <b>null</b>.
        ///	</param>
        /// <returns>
        ///		The zero-based index of the first occurrence of <i>value</i> within
        ///		the entire collection, if found; otherwise, returns -1.
        ///	</returns>
        /// <remarks>
        ///		<para>
        ///			Uses the default comparer to see if <i>value</i> exists in the collection.
        ///		</para>
        /// </remarks>
        public int IndexOf(Satellite value)
        {
            // Matching works as in Contains. Because slots never move, a found satellite always
            // returns the same index from 0 to 15, and null gives -1.
            return base.InnerList.IndexOf(value);
        }

        #endregion
    }
}
