/*
 * Builds a byte array by appending values at m_offset in a growable buffer, in the layout
 * StreamReader reads: big-endian integers, 4-byte length prefixes before byte arrays and strings,
 * and floats in machine byte order. GetData returns only the bytes written so far.
 */
using System;
using System.Net;
using System.Text;
using UnityEngine;

namespace Syrolor.IAP
{
    public class StreamWriter
    {
        /// <summary>
        /// Starts at 1024 bytes and doubles as needed; bytes past m_offset are spare space.
        /// </summary>
        private byte[] m_buffer;
        private int m_offset;

        public StreamWriter()
        {
            m_buffer = new byte[1024];
            m_offset = 0;
        }

        public void WriteInt8(byte value)
        {
            // Each write first grows the buffer when the free space is smaller than what it needs.
            if (m_buffer.Length - m_offset < 1)
            {
                Expand(1);
            }
            WriteInt8(m_buffer, m_offset, value);
            m_offset++;
        }

        public void WriteInt16(short value)
        {
            if (m_buffer.Length - m_offset < 2)
            {
                Expand(2);
            }
            WriteInt16(m_buffer, m_offset, value);
            m_offset += 2;
        }

        public void WriteInt32(int value)
        {
            if (m_buffer.Length - m_offset < 4)
            {
                Expand(4);
            }
            WriteInt32(m_buffer, m_offset, value);
            m_offset += 4;
        }

        /// <summary>
        /// Null and empty arrays write nothing, not even a length; WriteData is the call for data
        /// the reader expects with a prefix.
        /// </summary>
        public void WriteBytes(byte[] value)
        {
            if (value == null)
            {
                return;
            }
            if (value.Length <= 0)
            {
                return;
            }
            if (m_buffer.Length - m_offset < value.Length)
            {
                Expand(value.Length);
            }
            WriteBytes(m_buffer, m_offset, value);
            m_offset += value.Length;
        }

        /// <summary>
        /// A null array is written as length 0, so the reader gets back an empty array, not null.
        /// </summary>
        public void WriteData(byte[] value)
        {
            if (value == null)
            {
                WriteInt32(0);
                return;
            }
            WriteInt32(value.Length);
            WriteBytes(value);
        }

        /// <summary>
        /// Null and "" both write a 0 prefix and read back as "".
        /// </summary>
        public void WriteString(string value)
        {
            if (value == null)
            {
                WriteData(null);
                return;
            }
            WriteData(Encoding.UTF8.GetBytes(value));
        }

        public void WriteFloat(float value)
        {
            WriteBytes(BitConverter.GetBytes(value));
        }

        public byte[] GetData()
        {
            // Returns a copy trimmed to m_offset, so later writes do not change it.
            byte[] value = new byte[m_offset];
            Array.Copy(m_buffer, 0, value, 0, m_offset);
            return value;
        }

        /// <summary>
        /// Doubles the length until size fits after m_offset: with 1024 bytes, m_offset 1020 and
        /// size 8, one doubling gives 2048. Only the written bytes are copied across.
        /// </summary>
        private void Expand(int size)
        {
            int length = m_buffer.Length;
            while (length - m_offset < size)
            {
                length *= 2;
            }
            byte[] buffer = new byte[length];
            Array.Copy(m_buffer, 0, buffer, 0, m_offset);
            m_buffer = buffer;
        }

        private static void WriteInt8(byte[] buffer, int offset, byte value)
        {
            buffer[offset] = value;
        }

        private static void WriteInt16(byte[] buffer, int offset, short value)
        {
            // Swapped to network order before BitConverter lays the bytes out in machine order, so
            // 258 is stored as 01 02 on any machine.
            short v = IPAddress.HostToNetworkOrder(value);
            byte[] dataValue = BitConverter.GetBytes((UInt16)v);
            buffer[offset] = dataValue[0];
            buffer[offset + 1] = dataValue[1];
        }

        private static void WriteInt32(byte[] buffer, int offset, int value)
        {
            // Same as WriteInt16 for four bytes: 256 is stored as 00 00 01 00.
            int v = IPAddress.HostToNetworkOrder(value);
            byte[] dataValue = BitConverter.GetBytes((UInt32)v);
            buffer[offset] = dataValue[0];
            buffer[offset + 1] = dataValue[1];
            buffer[offset + 2] = dataValue[2];
            buffer[offset + 3] = dataValue[3];
        }

        private static void WriteBytes(byte[] buffer, int offset, byte[] value)
        {
            Array.Copy(value, 0, buffer, offset, value.Length);
        }
    }
}
