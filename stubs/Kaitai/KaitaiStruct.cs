// Stand-in for the Kaitai Struct C# runtime (no registry serves it here): only the members
// that OmmProtocol and its callers use, reading little-endian values from a byte buffer.
using System;
using System.IO;

namespace Kaitai
{
    public abstract class KaitaiStruct
    {
        protected KaitaiStream m_io;

        protected KaitaiStruct()
        {
        }

        protected KaitaiStruct(KaitaiStream io)
        {
            m_io = io;
        }
    }

    public class KaitaiStream
    {
        private readonly byte[] _data;
        private int _pos;

        public KaitaiStream(byte[] data)
        {
            _data = data;
        }

        public KaitaiStream(string fileName) : this(File.ReadAllBytes(fileName))
        {
        }

        public byte[] ReadBytes(long n)
        {
            // A negative count throws EndOfStreamException in this stub, whereas the Kaitai
            // runtime throws ArgumentOutOfRangeException.
            if (n < 0 || _pos + n > _data.Length)
                throw new EndOfStreamException($"requested {n} bytes at {_pos}, but only {_data.Length - _pos} left");
            var result = new byte[n];
            Array.Copy(_data, _pos, result, 0, n);
            _pos += (int)n;
            return result;
        }

        public byte ReadU1() => ReadBytes(1)[0];
        public ushort ReadU2le() => BitConverter.ToUInt16(Le(2), 0);
        public uint ReadU4le() => BitConverter.ToUInt32(Le(4), 0);
        public short ReadS2le() => BitConverter.ToInt16(Le(2), 0);
        public int ReadS4le() => BitConverter.ToInt32(Le(4), 0);
        public long ReadS8le() => BitConverter.ToInt64(Le(8), 0);

        private byte[] Le(int n)
        {
            var bytes = ReadBytes(n);
            if (!BitConverter.IsLittleEndian) Array.Reverse(bytes);
            return bytes;
        }

        public static byte[] BytesTerminate(byte[] bytes, byte terminator, bool includeTerminator)
        {
            var end = Array.IndexOf(bytes, terminator);
            // With no terminator this stub returns the same array, where the Kaitai runtime
            // returns a copy.
            if (end < 0) return bytes;
            var length = includeTerminator ? end + 1 : end;
            var result = new byte[length];
            Array.Copy(bytes, result, length);
            return result;
        }
    }
}
