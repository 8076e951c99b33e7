/*
 * Declares one settable GANT start value for the types that implement it.
 */
namespace SimDataStorage
{
    public interface IGANT
    {
        int GANTStart { get; set; }
    }
}
