/*
 * Holds a list of float data points that starts with one value. Context initially refers to that
 * same list, so items added through RawDataPoints are visible through Context. Because the list is
 * a List<Single>, it matches the List<float> cast that RawTraceDataQueue applies to Context when
 * it streams items.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.GenericObjects;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.DataQueues;
using ZENDARO.Core.Ham;

namespace ZENDARO.Core.DataQueues
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Documentation", "CA1200:AvoidCommentsThatRepeatTheCode", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1307:AccessibleFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.LayoutRules", "SA1507:CodeMustNotContainMultipleBlankLinesInARow", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.SpacingRules", "SA1000:KeywordsMustBeSpacedCorrectly", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1629:DocumentationTextMustEndWithAPeriod", Justification = "Reviewed. Suppression is OK here.")]
    public class CoreApplicationContext
        : IApplicationContext
    {
        // Created once per instance with no setter, so anyone locking on DataSyncObject always
        // gets the same object for this context's lifetime.
        private Object _dataSyncObject = new object();
        private List<Single> _rawDataPoints = new List<Single>();

        // Internal, so only code in this assembly can create one. The list is seeded with exactly
        // one point, so RawDataPoints.Count is 1 right after construction.
        internal CoreApplicationContext(float item)
        {
            // Context and RawDataPoints share one list. If Context is assigned something else
            // later, RawDataPoints still returns the original list, and the two no longer match.
            Context = _rawDataPoints;
            _rawDataPoints.Add(item);            
        }

        // The getter returns the live list rather than a copy, so callers can add or remove points
        // directly.
        public List<Single> RawDataPoints
        {
            get { return this._rawDataPoints; }
        }

        public object Context { get; set; }

        public object DataSyncObject
        {
            get 
            {
                return _dataSyncObject;
            }
        }
    }
}
