using System.Collections.Generic;

namespace TALTATOR
{
    /// <summary>
    /// A pool of objects handed out in turn: GetObject returns the next one and wraps around, so
    /// the oldest use is recycled first.
    /// </summary>
    public class OMH2ObjectBuffer
    {
        private List<OMH2Object> m_buffer;
        private int m_size;
        private int m_index;

        public OMH2ObjectBuffer(int size)
        {
            m_size = size;
            m_buffer = new List<OMH2Object>(size > 0 ? size : 0);
            m_index = 0;
        }

        /// <summary>
        /// The size the pool was made for (grown by AddBuffer), the count the callers fill it with.
        /// </summary>
        public int Size
        {
            get { return m_size; }
        }

        public void AddObj(OMH2Object obj)
        {
            m_buffer.Add(obj);
        }

        public OMH2Object GetObject()
        {
            if (m_buffer.Count == 0)
            {
                return null;
            }
            if (m_index >= m_buffer.Count)
            {
                m_index = 0;
            }
            OMH2Object obj = m_buffer[m_index];
            m_index = (m_index + 1) % m_buffer.Count;
            return obj;
        }

        public List<OMH2Object> GetBuffer()
        {
            return m_buffer;
        }

        public void AddBuffer(OMH2ObjectBuffer buffer)
        {
            m_buffer.AddRange(buffer.GetBuffer());
            m_size += buffer.Size;
        }
    }
}
