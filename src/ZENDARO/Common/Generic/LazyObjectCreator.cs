namespace ZENDARO.Common.Generic
{
    /// <summary>
    /// Builds objects per key on first request and caches them in the object collection, keeping
    /// the last requested one as current.
    /// </summary>
    public abstract class LazyObjectCreator<T, S> : ILazyObjectCreator<T, S>
    {
        protected S _currentObject;
        protected T _currentType;
        protected IObjectCollection<T, S> _objectCollection;

        protected LazyObjectCreator()
        {
            _objectCollection = new ObjectCollection<T, S>();
        }

        protected LazyObjectCreator(IObjectCollection<T, S> objectCollection)
        {
            _objectCollection = objectCollection;
        }

        public S CurrentObject
        {
            get
            {
                // Only created when nothing has been selected yet; a cached object for a key
                // replaces it once CurrentType is set.
                if (_currentObject == null)
                {
                    _currentObject = CreateDefaultObject();
                }
                return _currentObject;
            }
            private set { _currentObject = value; }
        }

        public T CurrentType
        {
            get { return _currentType; }
            set 
            {
                // Locks on the collection before its null check, so a null collection throws here
                // rather than reaching the no-cache path.
                lock (_objectCollection.SyncObject)
                {
                    S val;
                    _currentType = value;
                    //if Object collection is null, it means use no cache version
                    if (_objectCollection != null)
                    {
                        //if object is not in object collection, create new object based on current value.
                        if (!_objectCollection.TryGetValue(value, out val))
                        {
                            // Building runs under the lock, so other threads wait for a slow build
                            // to finish.
                            _currentObject = BuildObjects(value);
                            _objectCollection.Objects.Add(_currentType, _currentObject);
                        }
                        else
                            _currentObject = _objectCollection[value];                        
                    }
                }

            }
        }

        public IObjectCollection<T, S> ObjectCollection
        {
            get { return _objectCollection; }
        }

        /// <summary>
        /// Builds new objects based on <paramref name="val"/>
        /// as well as returns the current object. 
        /// Be careful: Builds new objects do take time, use properly.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public S GetObject(T val)
        {
            lock (_objectCollection.SyncObject)
            {
                CurrentType = val;
                return CurrentObject;
            }
        }

        /// <summary>
        /// Check whether current value exist in object collection without building new objects.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public bool PeekObject(T val)
        {
            lock (_objectCollection.SyncObject)
            {
                S o;
                // True also when there is no collection, meaning every key counts as available.
                return (_objectCollection == null || _objectCollection.TryGetValue(val, out o));
            }
        }

        public abstract S BuildObjects(T value);
        public abstract S CreateDefaultObject();
    }
}
