namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the error of a receiver's track between waypoints.
	/// </summary>
	public class CrossTrackError
	{

		private Distance pDistance = new Distance();
		/// <summary>
		/// Constructors set the field directly, so a direction given at construction never raises
		/// the changed event.
		/// </summary>
		private RecommendedSteeringDirection pRecommendedSteeringDirection = RecommendedSteeringDirection.None;


		/// <summary>
		/// Occurs when the recommended steering direction has changed.
		/// </summary>
		public event RecommendedSteeringDirectionEventHandler RecommendedSteeringDirectionChanged;


		/// <summary>
		/// Creates a new instance of the CrossTrackError class.
		/// </summary>
		public CrossTrackError()
		{
		}

		/// <summary>
		/// Creates a new instance of the CrossTrackError class specifying the distance of the error.
		/// </summary>
		/// <param name="value">The distance of the cross track error.</param>
		public CrossTrackError(Distance value)
		{
			this.pDistance = value;
		}

		/// <summary>
		/// Creates a new instance of the CrossTrackError class specifying the distance of the error, and the recommended steering direction to correct the error.
		/// </summary>
		/// <param name="value">The distance of the cross track error.</param>
		/// <param name="recommendedSteeringDirection">The recommended steering direction to correct the cross track error.</param>
		public CrossTrackError(Distance value, RecommendedSteeringDirection recommendedSteeringDirection) : this(value)
		{
			this.pRecommendedSteeringDirection = recommendedSteeringDirection;
		}

		/// <summary>
		/// Creates a new instance of the CrossTrackError class specifying the recommended steering direction to correct the error.
		/// </summary>
		/// <param name="recommendedSteeringDirection">The recommended steering direction to correct the cross track error.</param>
		public CrossTrackError(RecommendedSteeringDirection recommendedSteeringDirection)
		{
			// The distance keeps the default from the field initializer.
			this.pRecommendedSteeringDirection = recommendedSteeringDirection;
		}


		/// <summary>
		/// Gets or sets the current cross track error (XTE).
		/// </summary>
		public FenbeRex.Gps.Distance Distance
		{
			get
			{
				return this.pDistance;
			}
			set
			{
				// Changing the distance raises no event; only the steering direction notifies
				// subscribers.
				this.pDistance = value;
			}
		}


		/// <summary>
		/// Gets or sets the recommended steering direction to correct the cross track error.
		/// </summary>
		public RecommendedSteeringDirection RecommendedSteeringDirection
		{
			get
			{
				return this.pRecommendedSteeringDirection;
			}
			set
			{
				// Assigning the current direction again returns here, so handlers run only on an
				// actual change, and repeated identical assignments raise nothing.
				if (this.pRecommendedSteeringDirection == value) return;
				this.pRecommendedSteeringDirection = value;
				if (this.RecommendedSteeringDirectionChanged!=null)
				{
					// The event carries this instance rather than the old value, so handlers see
					// the direction already updated.
					this.RecommendedSteeringDirectionChanged(this, new CrossTrackErrorEventArgs(this));
				}
			}
		}


	}
}
