namespace MineSimulator
{
	/// <summary>
	/// Enumerasjon for meldinger som kan sendes mellom moduler.
	/// </summary>
	public enum UpdateEnum 
	{
        /// <summary>
        /// For beskjeder generelle meldinger og "This module has no work/preferences window"
        /// </summary>
        Message,
        /// <summary>
        /// Strings in the first status bar pane.
        /// </summary>
        Status1,
        /// <summary>
        /// Strings in the second status bar pane.
        /// </summary>
        Status2,
        /// <summary>
        /// A message that the simulation is updating,
        /// </summary>
        PluginActivity
	}
}
