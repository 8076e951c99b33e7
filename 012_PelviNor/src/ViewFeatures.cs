namespace PelviNor
{
	/// <summary>
	/// The overlay graphics a view can show.
	/// </summary>
	public enum ViewFeatures
	{
		AXIS,
		GRID,
		SNAP,
		ZOOM,
		PROGRESS,
		PIVOT_POINT,
		WEATHER_VANE,
		WEATHER_VANE_SELECTED,
		DISTANCE,
		COMPARISON,
		ROUTEDIRECTION,
		Axis = AXIS,
		Grid = GRID,
		Snap = SNAP,
		Area = ZOOM,
		RubberbandingSurface = ZOOM,
		SECTIONDIRECTION = WEATHER_VANE,
		Location = PROGRESS
	}
}
