/*
 * Offset-addressed access to memory behind a handle: typed reads and writes, bulk array copies,
 * moving and zeroing ranges, resizing and disposal. Every offset, length and size is an int, so
 * addressing stops at int.MaxValue bytes even though Position is a long.
 */
namespace Shared.MemoryMapping
{
    interface IHandleContainer
    {
        long Position { get; }
        void Dispose();
        void Copy(int offset, double[] array);
        void Copy(int offset, float[] array);
        void Copy(int offset, byte[] array);
        void Copy(int offset, int[] array);
        void Copy(int offset, short[] array);
        /// <summary>
        /// Unlike the other Copy overloads, this one also takes a start index into the array and a
        /// byte count.
        /// </summary>
        void Copy(byte[] array, int arrayoffset, int offset, int count);
        void MoveMemory(int sourceOffset, int destOffset, int length);
        byte ReadByte(int offset);
        double ReadDouble(int offset);
        float ReadSingle(int offset);
        short ReadInt16(int offset);
        int ReadInt32(int offset);
        int ReadInt32Big(int offset);
        long ReadInt64(int offset);
        void ResizeFile(int size);
        void WriteByte(int offset, byte value);
        void WriteDouble(int offset, double value);
        void WriteSingle(int offset, float value);
        void WriteInt32(int offset, int value);
        void WriteInt64(int offset, long value);
        void ZeroMemory(int offset, int length);
    }
}
