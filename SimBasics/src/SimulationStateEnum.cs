/*
 * Tells whether a simulation run ended normally or with an error.
 */
namespace SimBasics
{
    public enum SimulationStateEnum
    {
        OK,
        Error
    }
}
