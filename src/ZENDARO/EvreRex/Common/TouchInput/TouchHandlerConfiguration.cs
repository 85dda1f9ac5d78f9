#region Using directives

using System;
using System.ComponentModel;

#endregion Using directives

namespace EvreRex.Common.TouchInput
{
    /// <summary>
    /// Designer-facing store of touch settings and their defaults. Nothing shown here applies them
    /// to a TouchHandler.
    /// </summary>
    public class TouchHandlerConfiguration
    {
        private float _defBrakingSpeed = 0.005f;
        private int _defAnimationFrameInterval = 40;
        private int _defAvgFilterLength = 3;
        private int _defHistoryLength = 5;
        private int _defMovingHistoryLength = 5;
        private int _defDragTreshold = 5;
        private float _defMaxKineticVelocity = 1.5f;
        private int _defBoundElasticReturnTime = 200;
        private bool _defKineticDragEnabled = true;
        /// <summary>
        /// This default is 20, while TouchHandler's own field starts at 50.
        /// </summary>
        private int _defMaxOverDragDistance=20;

        /// <summary>
        /// Creates new instance of default configuration values for the inertial movement Provider.
        /// </summary>
        public TouchHandlerConfiguration()
        {
            // The setters only store values, so the order of these assignments has no effect.
            this.DragHistoryLength = _defMovingHistoryLength;
            this.ElasticBoundReturnTime = _defBoundElasticReturnTime;
            this.KineticDragEnabled = _defKineticDragEnabled;
            this.MaxKineticVelocity = _defMaxKineticVelocity;
            this.MaxOverdragDistance = _defMaxOverDragDistance;
            this.DragTreshold = _defDragTreshold;
            this.AnimationFrameInterval = _defAnimationFrameInterval;
            this.AvgFilterLength = _defAvgFilterLength;
            this.BrakingSpeed = _defBrakingSpeed;
            this.MovingHistoryLength = _defMovingHistoryLength;
        }

        /// <summary>
        /// Gets or sets the inertial kinetic movement braking velocity.
        /// </summary>
        [Browsable(true), Category("Touch settings"), Description("Gets or sets the inertial kinetic movement braking velocity.")]
        public float BrakingSpeed
        {
            get
            {
                return _defBrakingSpeed;
            }
            set
            {
                _defBrakingSpeed = value;
            }
        }
        /// <summary>
        /// The Windows Forms designer finds each ShouldSerialize and Reset method by name. A value
        /// equal to the literal is not written to designer code, so the literal must match the
        /// field initialiser.
        /// </summary>
        protected virtual Boolean ShouldSerializeBrakingSpeed()
        {
            // An exact float comparison; 0.005f that is never changed compares equal.
            return (this._defBrakingSpeed != 0.005f);
        }

        protected virtual void ResetBrakingSpeed()
        {
            this._defBrakingSpeed = 0.005f;
        }

        /// <summary>
        /// Gets or sets the time interval between scrolling animation frames.
        /// </summary>
        [Browsable(true), Category("Touch settings"), Description("Gets or sets the time interval between scrolling animation frames.")]
        public int AnimationFrameInterval
        {
            get
            {
                return _defAnimationFrameInterval;
            }
            set
            {
                _defAnimationFrameInterval = value;
            }
        }
        protected virtual Boolean ShouldSerializeAnimationFrameInterval()
        {
            return (this._defAnimationFrameInterval != 40);
        }

        protected virtual void ResetAnimationFrameInterval()
        {
            this._defAnimationFrameInterval = 40;
        }

        /// <summary>
        /// Gets or sets the length of the mouse move coordinate history array length ot the averaging filter.
        /// </summary>
        [Browsable(true), Category("Touch settings"), Description("Gets or sets the length of the mouse move coordinate history array length ot the averaging filter.")]
        public int AvgFilterLength
        {
            get
            {
                return _defAvgFilterLength;
            }
            set
            {
                // Corresponds to TouchHandler's avgFilterLength; 0 there turns averaging off.
                _defAvgFilterLength = value;
            }
        }
        protected virtual Boolean ShouldSerializeAvgFilterLength()
        {
            return (this._defAvgFilterLength != 3);
        }

        protected virtual void ResetAvgFilterLength()
        {
            this._defAvgFilterLength = 3;
        }

        /// <summary>
        /// Gets or sets the length of the mouse move coordinate history array of the averaging filter.
        /// </summary>
        [Browsable(true), Category("Touch settings"), Description("Gets or sets the length of the mouse move coordinate history array of the averaging filter.")]
        public int DragHistoryLength
        {
            get
            {
                return _defHistoryLength;
            }
            set
            {
                // TouchHandler gives its history one extra slot, so 5 spans 5 intervals.
                _defHistoryLength = value;
            }
        }
        protected virtual Boolean ShouldSerializeDragHistoryLength()
        {
            return (this._defHistoryLength != 5);
        }

        protected virtual void ResetDragHistoryLength()
        {
            this._defHistoryLength = 5;
        }

        /// <summary>
        /// Gets or sets the mouse move coordinate history arra used by the direction filter.
        /// </summary>
        [Browsable(true), Category("Touch settings"), Description("Gets or sets the mouse move coordinate history arra used by the direction filter.")]
        public int MovingHistoryLength
        {
            get
            {
                return _defMovingHistoryLength;
            }
            set
            {
                // Must be at least 1 if passed to TouchHandler, whose Filter takes a modulo by
                // this length.
                _defMovingHistoryLength = value;
            }
        }
        protected virtual Boolean ShouldSerializeMovingHistoryLength()
        {
            return (this._defMovingHistoryLength != 5);
        }

        protected virtual void ResetMovingHistoryLength()
        {
            this._defMovingHistoryLength = 5;
        }

        /// <summary>
        /// Gets or sets the treshold in pixels of the finger drag, from which it is considered as dragging.
        /// </summary>
        [Browsable(true), Category("Touch settings"), Description("Gets or sets the treshold in pixels of the finger drag, from which it is considered as dragging.")]
        public int DragTreshold
        {
            get
            {
                return _defDragTreshold;
            }
            set
            {
                // TouchHandler computes its own DPI-scaled threshold in its constructor.
                _defDragTreshold = value;
            }
        }
        protected virtual Boolean ShouldSerializeDragTreshold()
        {
            return (this._defDragTreshold != 5);
        }

        protected virtual void ResetDragTreshold()
        {
            this._defDragTreshold = 5;
        }

        /// <summary>
        /// Gets or sets the maximal Velocity by which the user Kinetic inertial movement can continue after
        /// dragging by the finger is finished.
        /// </summary>
        [Browsable(true), Category("Touch settings"), Description("Gets or sets the maximal Velocity by which the user Kinetic inertial movement can continue after dragging by the finger is finished.")]
        public float MaxKineticVelocity
        {
            get
            {
                return _defMaxKineticVelocity;
            }
            set
            {
                // In pixels per millisecond.
                _defMaxKineticVelocity = value;
            }
        }
        protected virtual Boolean ShouldSerializeMaxKineticVelocity()
        {
            return (this._defMaxKineticVelocity != 1.5f);
        }

        protected virtual void ResetMaxKineticVelocity()
        {
            this._defMaxKineticVelocity = 1.5f;
        }

        /// <summary>
        /// Gets or sets the time in which the overdragged content will return to the bounds of the document by animation.
        /// </summary>
        [Browsable(true), Category("Touch settings"), Description("Gets or sets the time in which the overdragged content will return to the bounds of the document by animation.")]
        public int ElasticBoundReturnTime
        {
            get
            {
                return _defBoundElasticReturnTime;
            }
            set
            {
                // In milliseconds. TouchHandler raises values below its frame interval to that
                // interval.
                _defBoundElasticReturnTime = value;
            }
        }
        protected virtual Boolean ShouldSerializeElasticBoundReturnTime()
        {
            return (this._defBoundElasticReturnTime != 200);
        }

        protected virtual void ResetElasticBoundRetunTime()
        {
            this._defBoundElasticReturnTime = 200;
        }

        /// <summary>
        /// Gets or set whether the kinetic inertial movement of te content takes place.
        /// </summary>
        [Browsable(true), Category("Touch settings"), Description("Gets or set whether the kinetic inertial movement of te content takes place.")]
        public bool KineticDragEnabled
        {
            get
            {
                return _defKineticDragEnabled;
            }
            set
            {
                _defKineticDragEnabled = value;
            }
        }
        protected virtual Boolean ShouldSerializeKineticDragEnabled()
        {
            return (this._defKineticDragEnabled != true);
        }

        protected virtual void ResetKineticDragEnabled()
        {
            this._defKineticDragEnabled = true;
        }

        /// <summary>
        /// Gets or sets the distance in pixels, by which the content can be dragged beyound the bounds of the document.
        /// </summary>
        [Browsable(true), Category("Touch settings"), Description("Gets or sets the distance in pixels, by which the content can be dragged beyound the bounds of the document.")]
        public int MaxOverdragDistance
        {
            get
            {
                return _defMaxOverDragDistance;
            }
            set
            {
                // In pixels, past either document edge.
                _defMaxOverDragDistance = value;
            }
        }
        protected virtual Boolean ShouldSerializeMaxOverdragDistance()
        {
            return (this._defMaxOverDragDistance != 20);
        }

        protected virtual void ResetMaxOverdragDistance()
        {
            this._defMaxOverDragDistance = 20;
        }
    }
}
