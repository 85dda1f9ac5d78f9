/*
 * Defers computing a value until it is first read, and remembers either that value or the first
 * exception the function throws. Value and Force take a lock and call UnsynchronizedForce, which
 * runs the function only while the value is not marked created. Setting IsCreated clears that
 * mark, so the next read computes the value again. Subscribers hear OnForced after each
 * computation and OnDeleting and OnDeleted around each reset.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZENDARO.Core.Interfaces.Common.Generic
{
    public sealed class Lazy<T> 
    {
        #region Class Data Definitions

        private readonly Func<T> _function;
        private readonly Object _forceLock = new object();

        private Exception _exception;

        private Boolean _created;
        private T _value;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor when using Function as the source
        /// </summary>
        /// <param name="function">function to retreive lazy value (Function)</param>
        public Lazy(Func<T> function)
        {
            _function = function;
        }

        /// <summary>
        /// Constructor when using value as source
        /// </summary>
        /// <param name="value">value to use as lazy value</param>
        public Lazy(T value)
        {
            // With a value and no function, every read returns this value as it is, OnForced is
            // never raised and IsCreated stays false.
            _value = value;
        }
        #endregion

        #region Class Properties and Methods

        public T Value
        {
            get { return Force(); }
        }

        public Boolean IsCreated
        {
            get { return _created; }
            // The assigned value is ignored, so setting either true or false clears the flag.
            // OnDeleting is raised before the reset and OnDeleted after it, each with the old
            // value as sender. _value is kept, so without a function the old value is still
            // returned.
            set
            {
                OnDeletingHandler(_value, EventArgs.Empty);
                _created = false;
                OnDeletedHandler(_value, EventArgs.Empty);
            }
        }

        public Boolean IsException
        {
            get { return !(_exception == null); }
        }

        public Exception Exception
        {
            get { return _exception; }
        }

        public T Force()
        {
            T returnValue;
            lock (_forceLock)
            {
                returnValue = UnsynchronizedForce();
            }
            return returnValue;
        }

        /// <summary>
        /// Calling this directly takes no lock, so two threads may both run the function.
        /// </summary>
        public T UnsynchronizedForce()
        {
            // Once an exception is stored, it is rethrown on every later read and the function is
            // never tried again; resetting IsCreated does not clear it.
            if (_exception != null)
                throw _exception;

            if (_function != null && !_created)
            {
                try
                {
                    _value = _function();
                    _created = true;
                    // This call is inside the try, so an exception from an OnForced subscriber is
                    // stored and rethrown just like one from the function, even though _created is
                    // already true.
                    OnForcedHandler(_value, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    _exception = ex;
                    throw;
                }
            }
            return _value;
        }

        // Wrap the event in a property.
        private EventHandler _onForced;
        public event EventHandler OnForced
        {
            // The synchronized add and remove lock on the instance itself, not on _forceLock.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _onForced += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _onForced -= value;
            }
        }

        void OnForcedHandler(object sender, EventArgs e)
        {
            if (_onForced != null) 
                _onForced(sender, e);
        }


        // Wrap the event in a property.
        private EventHandler _onDeleting;
        public event EventHandler OnDeleting
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _onDeleting += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _onDeleting -= value;
            }
        }

        void OnDeletingHandler(object sender, EventArgs e)
        {
            if (_onDeleting != null) 
                _onDeleting(sender, e);
        }
        
        // Wrap the event in a property.
        private EventHandler _onDeleted;
        public event EventHandler OnDeleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _onDeleted += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _onDeleted -= value;
            }
        }


        void OnDeletedHandler(object sender, EventArgs e)
        {
            if (_onDeleted != null) 
                _onDeleted(sender, e);
        }

        #endregion
    }
}
