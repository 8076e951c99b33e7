/*
 * Enumerates the viewer's commands: object sizing, selection, panning, rotation, zoom, playback,
 * display toggles, fixed views and walking. The last two names reuse earlier members' values.
 */
namespace PelviNor
{
	public enum Instruction
	{
		ObjectSizeIncrease,
		ObjectSizeDecrease,
		ShowAll,
		Select,
		SelectPart,
		SelectLine,
		Pan,
		Rotate3D,
		Rotate2D,
		ZoomStep,
		ZoomFloat,
		ZoomWindow,
		ShowAxis,
		StepForward,
		StepBack,
		RealLightning,
		Centre,
		LightningFaces,
		Zoom,
		CopySequence,
		ToggleGrid,
		Play,
		Rewind,
		Pause,
		Stop,
		ShowDirection,
		ChangeBackgroundToWhite,
		ChangeColourToBlack,
		TopView,
		ShowFront,
		Perspective,
		ResetView,
		ViewPaths,
		SplitSection,
		ShowDesign,
		Walk,
		Up,
		Down,
		// Other names the forms use for the members above.
		Run2Dto3DView = Perspective,
		/// <summary>
		/// Same value as Rotate3D, so Enum.ToString on that value may print either name.
		/// </summary>
		RotateAround = Rotate3D
	}
}
