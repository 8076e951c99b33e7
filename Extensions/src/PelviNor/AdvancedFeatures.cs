namespace PelviNor
{
	/// <summary>
	/// Features of the layout editor that are off until the main program turns them on for the licence it found.
	/// </summary>
	public static class AdvancedFeatures
	{
		public static bool EnableDCADImport;
		public static bool EnableM4DImport;
		public static bool EnableSectionWidth;
		public static bool EnableTestMode;
		public static bool EnableTexturedSurfaces;
		public static bool EnableVehicleAnimationStates;
	}
}
