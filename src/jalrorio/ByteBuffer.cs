using System;

namespace jalrorio
{
    /// <summary>
    /// Fixed-size byte buffer with one read/write position: Put writes at the position and moves it on,
    /// Get fills the given array from the position and moves it on.
    /// </summary>
    public class ByteBuffer
    {
        private readonly byte[] buffer;
        private int position;

        public ByteBuffer(int capacity)
        {
            buffer = new byte[capacity];
        }

        public void Put(byte[] src)
        {
            Array.Copy(src, 0, buffer, position, src.Length);
            position += src.Length;
        }

        public void SetPosition(int newPosition)
        {
            position = newPosition;
        }

        public void Get(byte[] dst)
        {
            Array.Copy(buffer, position, dst, 0, dst.Length);
            position += dst.Length;
        }
    }
}
