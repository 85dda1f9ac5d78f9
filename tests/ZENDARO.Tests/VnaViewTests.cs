using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Gui;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.VnaGui.View;
using Xunit;
using static ZENDARO.Core.View.CoreGuiEnum;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The VNA views (033) as the presenters watch them: a view property marked
    /// [NotifyPropertyChanged] tells the presenter of a change through the woven aspect; one also
    /// marked [SkipPropertyEqualityCheck] tells it of every assignment. The limit state key (036
    /// AdvanceLimitStateBindingHandler) sets the limit lines' view as the user chooses.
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

        [Fact]
        public void CancelAtTheLimitTypeMismatchLeavesTheUpperLineOff()
        {
            // The lower line on in segmented mode; the upper line, active, is set to single by a
            // press of the state key.
            var limits = new LimitLineController(null) { ActiveLimit = LimitTestType.Upper, LimitLineMode = LimitLineMode.Segmented, LowerIsOn = OnOffStatus.On };
            using (var owner = new Form())
            using (var finger = new Timer { Interval = 200 })
            {
                var dialogs = new GuiScreenTests.DialogArea { MsgBox = new MessageBoxHandler() };
                var key = new AdvanceLimitStateBindingHandler(null, null) { LimitLineController = limits, DialogsManager = (IDialogsManager)dialogs.GetTransparentProxy(), ParentControl = owner };
                owner.Show();
                finger.Tick += (sender, e) =>
                {
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Owner == owner);
                    if (box == null) return;
                    finger.Stop();
                    GuiScreenTests.Descendants(box).OfType<IButtonControl>().Single(b => ((Control)b).Text == "Cancel").PerformClick();
                };
                finger.Start();
                void Raise(string handler, object e) => typeof(AdvanceLimitStateBindingHandler).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(key, new[] { null, e });
                Raise("SelectionButtonButtonPressedEvent", null);
                Raise("SelectionButtonValueChangedEvent", new OneParamEventArg<int>(1));
            }

            Assert.Equal(new[] { OnOffStatus.Off, OnOffStatus.On }, new[] { limits.UpperIsOn, limits.LowerIsOn });
            Assert.Equal(LimitLineMode.Segmented, limits.LimitLineMode);
        }
    }
}
