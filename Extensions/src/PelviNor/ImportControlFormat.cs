namespace PelviNor
{
    /// <summary>
    /// All imports of new model types get saved in new libraries (.sml) as Controls, this interface is to make some of those libraries readable so you can add more formats if needed!
    /// </summary>
    public interface ImportControlFormat
    {
        /// <summary>
        /// Name of the readable model format that a library of imported controls holds.
        /// </summary>
        string FormatName { get; }
        /// <summary>
        /// Readable text describing the format for display alongside FormatName.
        /// </summary>
        string Description { get; }
    }
}
