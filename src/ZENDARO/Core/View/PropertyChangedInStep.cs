/*
 * Lets a caller raise two notifications, a property being stepped in a direction and a binding
 * change, to whoever subscribed.
 */
using System;
using ZENDARO.Common.MessageCenters;

namespace ZENDARO.Core.View
{
    public class PropertyChangedInStep : IPropertyChangedInStep
    {
        #region IPropertyChangedStep Members

        /// <summary>
        /// Backing delegate for the explicitly implemented interface event, so subscribing works
        /// only through an IPropertyChangedInStep reference.
        /// </summary>
        private EventHandler<PropertyStepChangeArgs> _propertyChangedInStepHandler;

        event EventHandler<PropertyStepChangeArgs> IPropertyChangedInStep.PropertyChangedInStep
        {
            add { _propertyChangedInStepHandler += value; }
            remove { _propertyChangedInStepHandler -= value; }
        }

        public void RaiseProperyStepChangeEvent(string propertyName, Direction direction)
        {
            if (_propertyChangedInStepHandler != null)
            {
                // The property name is passed as the sender and the direction travels in the event
                // args.
                _propertyChangedInStepHandler(propertyName, new PropertyStepChangeArgs()
                {
                    Direction = direction
                });
            }
        }

        #endregion
        #region IPropertyBindingChanged Members

        public event EventHandler BindingChanged;

        /// <summary>
        /// Only isInitiateBinding reaches handlers, boxed as the sender; propertyName is not passed
        /// on.
        /// </summary>
        public void RaiseBindingChangeEvent(string propertyName, bool isInitiateBinding)
        {
            if (BindingChanged != null)
            {
                BindingChanged(isInitiateBinding, EventArgs.Empty);
            }
        }

        #endregion
    }
 }
