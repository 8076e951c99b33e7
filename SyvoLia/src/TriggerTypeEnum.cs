
/*
 * Enumerates trigger action kinds, with None as the zero default.
 */
namespace SyvoLia.Baseclasses
{
    public enum TriggerTypeEnum
    {
        None = 0,
        EnableObject = 1,
        /// <summary>
        /// Unassigned members count upward, so DisableObject equals 2.
        /// </summary>
        DisableObject,
        CheckLoading,
        UseMaster,
        DisableTransportInSection,
    }
}
