/*
 * Holds either both an upper and a lower limit line or a single line, keyed by limit test type,
 * and tracks which type is selected. Current, LimitType and enumeration all read that selection,
 * while Upper and Lower look up their fixed keys and return null when the key is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZENDARO.Common.Validations;
using ZENDARO.Vna.App.LimitLines;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.Components.LimitLines
{
    internal class LimitLineCollection : ILimitLineCollection, IEnumerable
    {
        private LimitTestType _selectedType;

        /// <summary>
        /// Holds two entries when built from both lines, and one entry under the active type when
        /// built from a single line.
        /// </summary>
        private readonly Dictionary<LimitTestType, ILimitLine> _repo;

        public LimitLineCollection(ILimitLine upper, ILimitLine lower, LimitTestType activeType, IValidator<float> rangeValidator)
        {
            // Either line being null fails construction before any state is assigned.
            if (upper == null || lower == null)
            {
                throw new ArgumentNullException(string.Empty, "This limit line collection must have both limit lines specified");
            }

            _repo = new Dictionary<LimitTestType, ILimitLine>
            {
                {LimitTestType.Upper, upper},
                {LimitTestType.Lower, lower}
            };

            HasBoth = true;

            _selectedType = activeType;

            RangeValidator = rangeValidator;
        }

        public LimitLineCollection(ILimitLine limitLine, LimitTestType activeType, IValidator<float> rangeValidator)
        {
            if (limitLine == null)
            {
                throw new ArgumentNullException(string.Empty, "This limit line collection must have either an upper or lower limit line specified");
            }

            _repo = new Dictionary<LimitTestType, ILimitLine>
            {
                {activeType, limitLine}
            };

            HasBoth = false;

            // The selection must be stored before the line is enabled, because Current reads it.
            // The enable step casts to LimitLine, so any other ILimitLine implementation fails
            // with InvalidCastException.
            _selectedType = activeType;

            ((LimitLine)Current).Enabled = true;

            RangeValidator = rangeValidator;
        }

        /// <summary>
        /// Indexes the dictionary directly, so a selected type with no stored line throws
        /// KeyNotFoundException rather than returning null.
        /// </summary>
        public ILimitLine Current
        {
            get
            {
                return _repo[_selectedType];
            }
        }

        public ILimitLine Upper
        {
            get
            {
                if (!_repo.ContainsKey(LimitTestType.Upper))
                {
                    return null;
                }

                return _repo[LimitTestType.Upper];
            }
        }

        public ILimitLine Lower
        {
            get
            {
                if (!_repo.ContainsKey(LimitTestType.Lower))
                {
                    return null;
                }

                return _repo[LimitTestType.Lower];
            }
        }

        public bool HasBoth
        {
            get;
            private set;
        }

        /// <summary>
        /// Any type is accepted. In a single-line collection, only the type given at construction
        /// keeps Current readable.
        /// </summary>
        public void SelectLimitLine(LimitTestType limitType)
        {
            _selectedType = limitType;
        }

        public IValidator<float> RangeValidator { get; set; }

        /// <summary>
        /// Yields the upper line and then the lower line when both exist; otherwise it yields just
        /// the selected line.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            if (HasBoth)
            {
                var pass = new List<ILimitLine> { _repo[LimitTestType.Upper], _repo[LimitTestType.Lower] };
                return pass.GetEnumerator();
            }

            var fail = new List<ILimitLine> { Current };
            return fail.GetEnumerator();
        }

        public LimitTestType LimitType
        {
            get { return _selectedType; }
        }
    }
}
