namespace PelviNor
{
	/// <summary>
	/// The form of a section profile; the value is the profile id.
	/// </summary>
	public enum SectionProfileEnum
	{
		Default,
		Circular,
		Square,
		Tube,
		Blend
	}

	/// <summary>
	/// What a section profile is used for.
	/// </summary>
	public enum SectionProfileTypeEnum
	{
		Design,
		PostDesign,
		Animation,
		PostAnimation,
		Developed,
		DevelopedDesign,
		Undeveloped,
		UnDevCenterLine,
		Alternative,
		Section,
		Heading,
		Track,
		TBA,
		ProductionBackfill,
		DisplayProjection,
		CodLegend,
		LolLegend,
		TimeLapsedFloorArea,
		TimeLapsedSolidObject,
		TimeLapsedWireFrame
	}
}
