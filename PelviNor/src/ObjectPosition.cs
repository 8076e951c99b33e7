/*
 * Enumerates object position modes, numbered from zero in declaration order and ending with
 * POSITION_BASE.
 */
namespace PelviNor
{
    public enum ObjectPosition
    {
        Stationary,
        Movable,
        Equal, Centre, SectionEnd, POSITION_BASE
    }
}
