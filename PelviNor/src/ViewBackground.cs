namespace PelviNor
{
	/// <summary>
	/// The intensity of the background lighting
	/// </summary>
	public enum ViewBackground
	{
        /// <summary>
        /// Black is value 0 and so the default background.
        /// </summary>
        Black,
		White        
	}
}
