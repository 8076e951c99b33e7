namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// This class is used to pass more complicated structure to SQL providers...
	/// </summary>
	public class ConveyorInfoStatus
	{
		ConveyorStartLocation startLocation;
		public int LengthInMetersToEndLocation = 1;
		System.Guid StartLocationID = System.Guid.Empty;

		public ConveyorInfoStatus(System.Guid locID, int lengthInMeters)
		{
			// The ID is kept instead of the location so the record can be built before the layout
			// is loaded.
			StartLocationID = locID;
			LengthInMetersToEndLocation = lengthInMeters;
		}

		/// <summary>
		/// Gets the start location, before the requested conveyor..
		/// </summary>
		/// <value>The start location.</value>
		public ConveyorStartLocation StartLocation
		{
			get
			{
				// The start location is resolved from the mine layout on first read and cached
				// afterwards; while the lookup yields null it is repeated on every read.
				if (startLocation != null)
					return startLocation;

				MineLayout layout = Simulator.Instance.Layout;

				startLocation = (ConveyorStartLocation)layout.FindLocation(StartLocationID);

				return startLocation;
			}
		}

	}
}
