using System.Collections.Generic;
using System.ComponentModel;
using ZENDARO.VnaGui.View;
using Xunit;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The VNA views (033) as the presenters watch them: a view property marked
    /// [NotifyPropertyChanged] tells the presenter of a change through the woven aspect; one also
    /// marked [SkipPropertyEqualityCheck] tells it of every assignment.
    /// </summary>
    public class VnaViewTests
    {
        [Fact]
        public void TraceViewTellsThePresenterOfItsChanges()
        {
            var trace = new Trace(TraceEnum.Tr1);
            var changes = new List<string>();
            ((INotifyPropertyChanged)trace).PropertyChanged += (s, e) =>
            {
                Assert.Same(trace, s);
                changes.Add(e.PropertyName);
            };

            trace.TraceColor = "Yellow";
            trace.TraceColor = "Yellow";
            trace.TraceColor = "Cyan";
            var limits = new LimitLineController(null);
            trace.LimitLineController = limits;
            trace.LimitLineController = limits;

            Assert.Equal(new[] { "TraceColor", "TraceColor", "LimitLineController", "LimitLineController" }, changes);
            Assert.Equal("Cyan", trace.TraceColor);
        }
    }
}
