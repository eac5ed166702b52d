namespace WeldMonitoringModule
{
    /// <summary>
    /// The ring buffer behind every link and statistics table. One thread writes (Value, then
    /// NextWrite) while another reads: it peeks with GetDataAtLocation and NextTempIndex from
    /// CurrentReadIndex and consumes by setting CurrentReadIndex past what it used. A ring of
    /// capacity n holds at most n - 1 unread items; a write into a full ring overwrites the oldest.
    /// </summary>
    public class CircularList<T>
    {
        private readonly T[] items;
        private volatile int iReadIndex;
        private volatile int iWriteIndex;

        public CircularList(int iCapacity)
        {
            items = new T[iCapacity];
            iReadIndex = 0;
            iWriteIndex = 0;
        }

        /// <summary>
        /// Writes at the write index; NextWrite makes it readable.
        /// </summary>
        public T Value
        {
            set { items[iWriteIndex] = value; }
        }

        /// <summary>
        /// Advances the write index, wrapping at the capacity. When the ring was full the oldest
        /// unread item is dropped.
        /// </summary>
        public void NextWrite()
        {
            int iNext = NextTempIndex(iWriteIndex);
            if (iNext == iReadIndex)
            {
                iReadIndex = NextTempIndex(iReadIndex);
            }
            iWriteIndex = iNext;
        }

        /// <summary>
        /// The number of items written and not yet consumed.
        /// </summary>
        public int Count
        {
            get
            {
                int iCount = iWriteIndex - iReadIndex;
                if (iCount < 0)
                {
                    iCount += items.Length;
                }
                return iCount;
            }
        }

        public int CurrentReadIndex
        {
            get { return iReadIndex; }
            set { iReadIndex = value % items.Length; }
        }

        public int CurrentWriteIndex
        {
            get { return iWriteIndex; }
        }

        /// <summary>
        /// Reads the item at a location without consuming it.
        /// </summary>
        public T GetDataAtLocation(int iLocation)
        {
            return items[iLocation % items.Length];
        }

        /// <summary>
        /// The location after iLocation, wrapping at the capacity.
        /// </summary>
        public int NextTempIndex(int iLocation)
        {
            return (iLocation + 1) % items.Length;
        }

        /// <summary>
        /// Drops the item at the read index after a framing or checksum error, so the parser looks
        /// for the next frame start from the item after it.
        /// </summary>
        public void ReSynch()
        {
            if (Count > 0)
            {
                iReadIndex = NextTempIndex(iReadIndex);
            }
        }

        /// <summary>
        /// Empties the ring: everything written so far counts as read.
        /// </summary>
        public void Clear()
        {
            iReadIndex = iWriteIndex;
        }
    }
}
