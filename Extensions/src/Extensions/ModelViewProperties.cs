using PelviNor;

namespace Extensions
{
	/// <summary>
	/// The view settings a model keeps for its layout editor: texture, hardware drawing, layout of the views, headings and
	/// the section profiles of design and animation.
	/// </summary>
	public class ModelViewProperties
	{
		public bool DrawUsingTexture;
		public string TextureFilePath;
		public bool UsingHardwareAcceleration;
		public ViewLayout ViewDisplayPattern;
		public bool VisibleDirection;
		public int DesignerDefaultSection;
		public int DesignerDevelopedSection;
		public int AnimationUndevelopedSection;
		public int AnimationDevelopedSection;
	}
}
