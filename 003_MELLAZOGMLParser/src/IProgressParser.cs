/*
 * Exposes stream position and length, from which parse progress follows.
 */
namespace MELLAZO.GMLParser
{
    public interface IProgressParser
    {
        long StreamPos { get;}

        long StreamLength { get;}
    }
}
