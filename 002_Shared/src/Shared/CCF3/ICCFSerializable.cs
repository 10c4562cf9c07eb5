/*
 * Contract for objects that check their own consistency and round-trip through BinaryWriter and
 * BinaryReader.
 */
using System.IO;

namespace Shared.CCF3
{
    public interface ICCFSerializable
    {
        void ConsistencyCheck();
        void Write(BinaryWriter w);
        void Read(BinaryReader r);
    }
}
