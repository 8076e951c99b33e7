namespace PelviNor
{
	/// <summary>
	/// The overlay graphics a view can show. Each value is the overlay's place in the feature set the editor
	/// registers (DevManager.InitGraphics; its large axis at 1 is an AXIS too), by which the editor's view
	/// settings read that set.
	/// </summary>
	public enum ViewFeatures
	{
		AXIS,
		GRID = 2,
		WEATHER_VANE,
		SNAP,
		ZOOM,
		WEATHER_VANE_SELECTED,
		PROGRESS,
		PIVOT_POINT,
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
