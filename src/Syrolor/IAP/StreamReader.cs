/*
 * Reads values in sequence from a byte array, tracking the read position in m_offset. Integers are
 * big-endian, byte arrays and strings carry a 4-byte length prefix, and floats keep the machine's
 * byte order, the same layout StreamWriter produces.
 */
using System;
using System.Net;
using System.Text;
using UnityEngine;

namespace Syrolor.IAP
{
    public class StreamReader
    {
        private byte[] m_buffer;
        /// <summary>
        /// Index of the next unread byte; it advances only after a read succeeds, so a failed read
        /// leaves it unchanged.
        /// </summary>
        private int m_offset;

        public StreamReader(byte[] data)
        {
            m_buffer = data;
            m_offset = 0;
        }

        /// <summary>
        /// Each public read checks the remaining length through a static helper and throws a plain
        /// Exception when too few bytes remain.
        /// </summary>
        public byte ReadInt8()
        {
            byte value;
            if (!ReadInt8(m_buffer, m_offset, out value))
            {
                throw new Exception();
            }
            m_offset++;
            return value;
        }

        public short ReadInt16()
        {
            short value;
            if (!ReadInt16(m_buffer, m_offset, out value))
            {
                throw new Exception();
            }
            m_offset += 2;
            return value;
        }

        public int ReadInt32()
        {
            int value;
            if (!ReadInt32(m_buffer, m_offset, out value))
            {
                throw new Exception();
            }
            m_offset += 4;
            return value;
        }

        public byte[] ReadBytes(int size)
        {
            byte[] data = new byte[size];
            if (!ReadBytes(m_buffer, m_offset, data))
            {
                throw new Exception();
            }
            m_offset += data.Length;
            return data;
        }

        public byte[] ReadData()
        {
            // The length prefix is read first, so a prefix of 3 reads the next 3 bytes; a negative
            // prefix makes the array allocation throw, and if the bytes run short the offset is
            // already past the prefix.
            return ReadBytes(ReadInt32());
        }

        public string ReadString()
        {
            byte[] data = ReadData();
            // A zero-length prefix gives an empty string, which is also what StreamWriter writes
            // for null.
            return Encoding.UTF8.GetString(data);
        }

        public float ReadFloat()
        {
            // Float bytes are not reordered, unlike the integers, which matches
            // StreamWriter.WriteFloat.
            byte[] dataValue = ReadBytes(4);
            float floatValue = BitConverter.ToSingle(dataValue, 0);
            return floatValue;
        }

        private static bool ReadInt8(byte[] buffer, int offset, out byte value)
        {
            // Compares the bytes left against the size needed; the other helpers use the same
            // check.
            if (buffer.Length - offset < 1)
            {
                value = 0;
                return false;
            }
            value = buffer[offset];
            return true;
        }

        private static bool ReadInt16(byte[] buffer, int offset, out short value)
        {
            if (buffer.Length - offset < 2)
            {
                value = 0;
                return false;
            }
            // Bytes are read in machine order and then swapped by NetworkToHostOrder, so buffer
            // bytes 01 02 give 258 on any machine.
            short v = (short)BitConverter.ToUInt16(buffer, offset);
            value = IPAddress.NetworkToHostOrder(v);
            return true;
        }

        private static bool ReadInt32(byte[] buffer, int offset, out int value)
        {
            if (buffer.Length - offset < 4)
            {
                value = 0;
                return false;
            }
            // Same as ReadInt16 for four bytes: 00 00 01 00 reads as 256.
            int v = (int)BitConverter.ToUInt32(buffer, offset);
            value = IPAddress.NetworkToHostOrder(v);
            return true;
        }

        private static bool ReadBytes(byte[] buffer, int offset, byte[] value)
        {
            if (buffer.Length - offset < value.Length)
            {
                return false;
            }
            Array.Copy(buffer, offset, value, 0, value.Length);
            return true;
        }
    }
}
