// Stand-in for the OpenGL wrapper (the static class OpenGL.GL): a renderer with no device behind
// it. The drawing calls run and draw nothing; the current colour is kept because it is read back.
namespace OpenGL
{
	/// <summary>
	/// The OpenGL entry points and enum values the scene code uses.
	/// </summary>
	public static class GL
	{
		public const uint GL_LINES = 0x0001;
		public const uint GL_LINE_LOOP = 0x0002;
		public const uint GL_LINE_STRIP = 0x0003;
		public const uint GL_TRIANGLE_FAN = 0x0006;
		public const uint GL_CURRENT_COLOR = 0x0B00;
		public const uint GL_LIGHTING = 0x0B50;
		public const uint GL_DEPTH_TEST = 0x0B71;
		public const uint GL_BLEND = 0x0BE2;

		private static readonly float[] currentColor = { 1f, 1f, 1f, 1f };

		public static void glBegin(uint mode) { }

		public static void glEnd() { }

		public static void glVertex3d(double x, double y, double z) { }

		public static void glVertex3dv(double[] v) { }

		public static void glNormal3dv(double[] v) { }

		public static void glEnable(uint cap) { }

		public static void glDisable(uint cap) { }

		public static void glPushMatrix() { }

		public static void glPopMatrix() { }

		public static void glLoadIdentity() { }

		public static void glMultMatrixd(double[] m) { }

		public static void glTranslated(double x, double y, double z) { }

		public static void glTranslatef(float x, float y, float z) { }

		public static void glRotated(double angle, double x, double y, double z) { }

		public static void glRotatef(float angle, float x, float y, float z) { }

		public static void glScaled(double x, double y, double z) { }

		public static void glColor4f(float red, float green, float blue, float alpha)
		{
			currentColor[0] = red;
			currentColor[1] = green;
			currentColor[2] = blue;
			currentColor[3] = alpha;
		}

		public static void glColor4fv(float[] v)
		{
			glColor4f(v[0], v[1], v[2], v[3]);
		}

		/// <summary>
		/// Answers GL_CURRENT_COLOR; other names leave params unchanged, as GL does for an invalid name.
		/// </summary>
		public static void glGetFloatv(uint pname, float[] parameters)
		{
			if (pname == GL_CURRENT_COLOR)
				currentColor.CopyTo(parameters, 0);
		}
	}
}
