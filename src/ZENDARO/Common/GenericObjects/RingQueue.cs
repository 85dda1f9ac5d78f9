namespace ZENDARO.Common.GenericObjects
{
    /// <summary>
    /// A first-in first-out queue of fixed capacity over a circular buffer. It does not grow:
    /// callers check Full before Enqueue and Empty before Dequeue. Not synchronized.
    /// </summary>
    public class RingQueue<T>
    {
        private readonly T[] _items;
        private int _head;
        private int _count;

        public RingQueue(int capacity)
        {
            _items = new T[capacity];
        }

        public bool Full
        {
            get { return _count == _items.Length; }
        }

        public bool Empty
        {
            get { return _count == 0; }
        }

        public void Enqueue(T item)
        {
            if (Full)
                throw new System.InvalidOperationException("RingQueue is full");
            _items[(_head + _count) % _items.Length] = item;
            _count++;
        }

        public T Dequeue()
        {
            if (Empty)
                throw new System.InvalidOperationException("RingQueue is empty");
            var item = _items[_head];
            _items[_head] = default(T);
            _head = (_head + 1) % _items.Length;
            _count--;
            return item;
        }

        public void Clear()
        {
            System.Array.Clear(_items, 0, _items.Length);
            _head = 0;
            _count = 0;
        }
    }
}
