/*
 * Defines view projections twice. Projection adds axis-pair and uppercase aliases of its own
 * members, and ProjectionEnum's eight members match Projection's first eight values, so casting by
 * number keeps the name.
 */
namespace PelviNor
{
 	public enum Projection
	{
		Modified,
		Front,
		Right,
		Top,
		Perspective,
		Back,
		Left,
		Bottom,
		Isometric,
		NotFixed,
		YX,
		ZY,
		ZX,
		ZXFlipX,
		YZFlipZ,
		/// <summary>
		/// Each alias takes its target's value, for example XY equals Top, which is 3, so ToString
		/// on that value may print either name.
		/// </summary>
		XY = Top,
		XZ = Front,
		YZ = Right,
		XYFlipY = Bottom,
		ORTHO_FRONT = Front,
		ORTHO_RIGHT = Right,
		ORTHO_PLAN = Top,
		PERSPECTIVE = Perspective,
		ORTHO_BACK = Back,
		ORTHO_LEFT = Left,
		ORTHO_BOTTOM = Bottom
	}

    public enum ProjectionEnum
    {
        MODIFIED,
        FRONT,
        RIGHT,
        TOP,
        PERSPECTIVE,
        BACK,
        LEFT,
        BOTTOM
    }
}
