/*
 * Defines a byte-sized key mode enum and an int-based hash algorithm enum.
 */
namespace CodeSupport
{
    public enum KeyMode: byte
    {
        Bound,
        NewKey,
        Overwrite,
        Invalid,
        Unbound,
    }
    public enum CsAlg: int
    {
        SHA1,
        SHA256,
        SHA384,
        SHA512,
        MD5,
    }

}
