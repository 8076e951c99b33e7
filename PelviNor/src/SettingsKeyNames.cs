/*
 * Two shared, assignable string fields hold fixed settings key texts.
 */
namespace PelviNor
{
    public static class SettingsKeyNames
    {

        public static string GraphicSettings = "3DEngine";
        public static string AnimationSettings = "AnimationForm";
    }
}
