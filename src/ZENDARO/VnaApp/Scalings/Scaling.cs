/*
 * Presents two IScaling implementations, one top/bottom and one reference-value, as a single
 * IScaling. Setting ScaleValidator chooses which one is active. A validator with both top and
 * bottom specs selects the top/bottom scaling; any other selects the reference-value scaling. The
 * setter also moves event subscriptions to the chosen scaling, and its events are re-raised with
 * this wrapper as sender. Most members simply forward to the active scaling, so ScaleValidator
 * must be set successfully before they are used.
 */
namespace ZENDARO.VnaApp.Scalings
{
    using System;
    using ZENDARO.Common.Extensions;
    using ZENDARO.VnaApp.Datas;

    // this class is a wrapper for the VnaScaling and SiteMasterScaling classes
    internal class Scaling : IScaling
    {
        private IScaleValidator _scaleValidator;

        /// <summary>
        /// With this constructor VnaScaling stays null, so a validator without both specs never
        /// activates a scaling.
        /// </summary>
        internal Scaling(IScaling siteMasterScaling)
        {
            SiteMasterScaling = siteMasterScaling;
        }

        internal Scaling(IScaling siteMasterScaling, IScaling vnaScaling)
        {
            SiteMasterScaling = siteMasterScaling;
            VnaScaling = vnaScaling;
        }

        public void Autoscale(IFinalData finalData)
        {
            // Only these three operations guard against a null ActiveScaling. The property
            // accessors and CalculateTopBottom forward without a check.
            if (ActiveScaling == null) return;
            ActiveScaling.Autoscale(finalData);
        }

        public void Fullscale()
        {
            if (ActiveScaling == null) return;
            ActiveScaling.Fullscale();
        }

        public void Resetscale()
        {
            if (ActiveScaling == null) return;
            ActiveScaling.Resetscale();
        }

        public int ReferenceLine
        {
            get { return ActiveScaling.ReferenceLine; }
            set { ActiveScaling.ReferenceLine = value; }
        }

        public event EventHandler ReferenceLineEvent;

        public int NumOfDivision
        {
            get { return ActiveScaling.NumOfDivision; }
            set { ActiveScaling.NumOfDivision = value; }
        }

        public event EventHandler NumOfDivisionEvent;

        public float TopValue
        {
            get { return ActiveScaling.TopValue; }
            set { ActiveScaling.TopValue = value; }
        }

        public float BottomValue
        {
            get { return ActiveScaling.BottomValue; }
            set { ActiveScaling.BottomValue = value; }
        }

        public float MaxValue
        {
            get { return ActiveScaling.MaxValue; }
        }

        public float MinValue
        {
            get { return ActiveScaling.MinValue; }
        }

        public bool IsTopGreaterThanBottom
        {
            // This reads the wrapper's own validator, not the active scaling's.
            get { return ScaleValidator.IsTopGreaterThanBottom; }
        }

        public event EventHandler TopValueEvent;

        public event EventHandler BottomValueEvent;

        public float ReferenceValue
        {
            get { return ActiveScaling.ReferenceValue; }
            set { ActiveScaling.ReferenceValue = value; }
        }

        public event EventHandler ReferenceValueEvent;

        public float Resolution
        {
            get { return ActiveScaling.Resolution; }
            set { ActiveScaling.Resolution = value; }
        }

        public event EventHandler ResolutionEvent;

        public IScaleValidator ScaleValidator
        {
            get { return _scaleValidator; }
            set
            {
                // Assigning the same validator again changes nothing and leaves subscriptions as
                // they are.
                if (_scaleValidator == value) return;

                // Handlers are removed from whichever scaling matches the old validator's kind. On
                // the first assignment the old validator is null, so this takes the
                // reference-value branch. Removing a handler that was never added is a no-op for
                // C# events.
                if (_scaleValidator != null && _scaleValidator.TopValidationSpec != null && _scaleValidator.BottomValidationSpec != null)
                {
                    if (SiteMasterScaling != null)
                    {
                        SiteMasterScaling.TopValueEvent -= ScalingTopValueEvent;
                        SiteMasterScaling.BottomValueEvent -= ScalingBottomValueEvent;
                        SiteMasterScaling.ReferenceLineEvent -= ScalingReferenceLineEvent;
                        SiteMasterScaling.NumOfDivisionEvent -= ScalingNumOfDivisionEvent;
                    }
                }
                else
                {
                    if (VnaScaling != null)
                    {
                        VnaScaling.ReferenceValueEvent -= ScalingReferenceValueEvent;
                        VnaScaling.ReferenceLineEvent -= ScalingReferenceLineEvent;
                        VnaScaling.ResolutionEvent -= ScalingResolutionEvent;
                        VnaScaling.NumOfDivisionEvent -= ScalingNumOfDivisionEvent;
                    }
                }

                // The validator is stored before the checks below. If the needed scaling is null,
                // the early return leaves this validator in place while ActiveScaling and its
                // validator stay unchanged.
                _scaleValidator = value;

                // Both specs present selects the top/bottom scaling, which forwards the top,
                // bottom, reference-line and division events. The other branch forwards reference
                // value, reference line, resolution and division.
                if (_scaleValidator.TopValidationSpec != null && _scaleValidator.BottomValidationSpec != null)
                {
                    if (SiteMasterScaling == null) return;
                    ActiveScaling = SiteMasterScaling;
                    SiteMasterScaling.TopValueEvent += ScalingTopValueEvent;
                    SiteMasterScaling.BottomValueEvent += ScalingBottomValueEvent;
                    SiteMasterScaling.ReferenceLineEvent += ScalingReferenceLineEvent;
                    SiteMasterScaling.NumOfDivisionEvent += ScalingNumOfDivisionEvent;
                }
                else
                {
                    if (VnaScaling == null) return;
                    ActiveScaling = VnaScaling;
                    VnaScaling.ReferenceValueEvent += ScalingReferenceValueEvent;
                    VnaScaling.ReferenceLineEvent += ScalingReferenceLineEvent;
                    VnaScaling.ResolutionEvent += ScalingResolutionEvent;
                    VnaScaling.NumOfDivisionEvent += ScalingNumOfDivisionEvent;
                }

                // The chosen scaling receives the same validator, so its own checks use the specs
                // that picked it.
                ActiveScaling.ScaleValidator = _scaleValidator;
            }
        }

        public bool IsSiteMasterScale
        {
            get { return ActiveScaling.IsSiteMasterScale; }
        }

        public void CalculateTopBottom(ref float top, ref float bottom)
        {
            ActiveScaling.CalculateTopBottom(ref top, ref bottom);
        }

        public void CalculateTopBottom(ref double top, ref double bottom)
        {
            ActiveScaling.CalculateTopBottom(ref top, ref bottom);
        }

        public void CalculateTopBottom(ref decimal top, ref decimal bottom)
        {
            ActiveScaling.CalculateTopBottom(ref top, ref bottom);
        }

        #region Delegate Events for SiteMaster & Vna

        /// <summary>
        /// Each handler re-raises the inner scaling's event with this wrapper as sender, so
        /// subscribers see one source whichever scaling is active.
        /// </summary>
        private void ScalingReferenceLineEvent(object sender, EventArgs e)
        {
            ReferenceLineEvent.Fire(this, e);
        }

        private void ScalingNumOfDivisionEvent(object sender, EventArgs e)
        {
            NumOfDivisionEvent.Fire(this, e);
        }

        private void ScalingResolutionEvent(object sender, EventArgs e)
        {
            ResolutionEvent.Fire(this, e);
        }

        private void ScalingReferenceValueEvent(object sender, EventArgs e)
        {
            ReferenceValueEvent.Fire(this, e);
        }

        private void ScalingBottomValueEvent(object sender, EventArgs e)
        {
            BottomValueEvent.Fire(this, e);
        }

        private void ScalingTopValueEvent(object sender, EventArgs e)
        {
            TopValueEvent.Fire(this, e);
        }

        #endregion Delegate Events for SiteMaster & Vna

        #region Sub-Properties

        internal IScaling ActiveScaling { get; set; }

        internal IScaling SiteMasterScaling { get; set; }

        internal IScaling VnaScaling { get; set; }

        #endregion Sub-Properties
    }
}
