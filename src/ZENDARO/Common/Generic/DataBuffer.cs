using System.Collections.Generic;

namespace ZENDARO.Common.Generic
{
    /// <summary>
    /// A list of Size elements; growing fills the new places with DefaultValue, shrinking drops the
    /// tail. Lock on SyncObject while reading or writing Data from more than one thread.
    /// </summary>
    public class DataBuffer<E> : IDataBuffer<E>
    {
        private readonly object _syncObject = new object();

        public DataBuffer()
        {
            Data = new List<E>();
        }

        public DataBuffer(int points, E defaultValue)
        {
            Data = new List<E>(points);
            DefaultValue = defaultValue;
            Size = points;
        }

        public List<E> Data { get; set; }

        public E DefaultValue { get; set; }

        public int Size
        {
            get { return Data.Count; }
            set
            {
                lock (_syncObject)
                {
                    if (value < Data.Count)
                        Data.RemoveRange(value, Data.Count - value);
                    while (Data.Count < value)
                        Data.Add(DefaultValue);
                }
            }
        }

        public object SyncObject
        {
            get { return _syncObject; }
        }
    }
}
