/*
 * Keeps one trace's labels, one per placement, and mirrors them onto a display window only while
 * that trace is the window's active trace. Each setter changes the stored label first and then, if
 * this trace is active, forwards the same change through DisplayControlHelper. When the window is
 * replaced or its active trace changes, UpdateTraceLabel pushes five stored labels at once, so a
 * trace that becomes active shows what it collected while inactive. The setters read DisplayWindow
 * without a null check, so TraceLabels and DisplayWindow must be assigned before any of them is
 * called.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Text;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.SharedComponents.Components.CompositeTrace {
	internal class TraceLabelManager : ITraceLabelManager {
		internal TraceLabelManager(TraceEnum traceNum) {
			TraceNumber = traceNum;
		}

		private IDisplayTraceWindow _displayWindow;

		public IDisplayTraceWindow DisplayWindow {
			get { return _displayWindow; }
			set {
				// Reassigning the same window does nothing, avoiding a second subscription and a
				// refresh.
				if(_displayWindow == value) {
					return;
				}
				// The old window is unsubscribed first so its trace changes no longer refresh
				// these labels.
				if(_displayWindow != null) {
					_displayWindow.WindowActiveTraceNumChangedEvent -=
					DisplayWindowWindowActiveTraceNumChangedEvent;
				}

				_displayWindow = value;
				if(_displayWindow != null) {
					_displayWindow.WindowActiveTraceNumChangedEvent +=
					DisplayWindowWindowActiveTraceNumChangedEvent;
				}

				// Runs on every real change, including to null, where it returns at once.
				UpdateTraceLabel();
			}
		}

		private void DisplayWindowWindowActiveTraceNumChangedEvent(object sender, System.EventArgs e) {
			UpdateTraceLabel();
		}

		internal TraceEnum TraceNumber { get; set; }
		public List<IDomainTextLabel> TraceLabels { get; set; }

		private static IDomainTextLabel GetDomainTextLabel(List<IDomainTextLabel> labels,
		PlacementEnum placement) {
			// An empty list throws NullReferenceException here; a list lacking the placement makes
			// First throw InvalidOperationException; with duplicates the first match wins.
			if(!labels.Any()) {
				throw new System.NullReferenceException("no DomainText available");
			}
			return labels.First(l => l.Placement == placement);
		}

		public void SetStartText(string text) {
			IDomainTextLabel tl = GetDomainTextLabel(TraceLabels, PlacementEnum.BottomLeft);
			tl.Text = text;
			if(TraceNumber == DisplayWindow.WindowActiveTraceNum) {
				DisplayControlHelper.SetStartFrequencyText(DisplayWindow, text);
			}
		}

		public void SetStopText(string text) {
			IDomainTextLabel tl = GetDomainTextLabel(TraceLabels, PlacementEnum.BottomRight);
			tl.Text = text;
			if(TraceNumber == DisplayWindow.WindowActiveTraceNum) {
				DisplayControlHelper.SetStopFrequencyText(DisplayWindow, text);
			}
		}

		public void SetDisTimeInfoText(string text) {
			// The factory creates the BottomCenter label hidden; its Show flag changes only
			// through SetDisTimeInfoOnOff.
			IDomainTextLabel tl = GetDomainTextLabel(TraceLabels, PlacementEnum.BottomCenter);
			tl.Text = text;
			if(TraceNumber == DisplayWindow.WindowActiveTraceNum) {
				DisplayControlHelper.SetCableInfoText(DisplayWindow, text);
			}
		}

		public void SetMeasurementTitleText(string text) {
			IDomainTextLabel tl = GetDomainTextLabel(TraceLabels, PlacementEnum.TopRight);
			tl.Text = text;
			if(TraceNumber == DisplayWindow.WindowActiveTraceNum) {
				DisplayControlHelper.SetMeasurementTitleText(DisplayWindow, text);
			}
		}

		public void SetApplicationTitleText(string text, Color color) {
			IDomainTextLabel tl = GetDomainTextLabel(TraceLabels, PlacementEnum.TopLeft);
			tl.Text = text;
			// IsBold and FontSize 12 take effect on the next render because this TopLeft label is
			// rebuilt from them; the helper receives only the text and colour.
			tl.Foreground = color;
			tl.IsBold = true;
			tl.FontSize = 12;
			if(TraceNumber==DisplayWindow.WindowActiveTraceNum) {
				DisplayControlHelper.SetApplicationTitleText(DisplayWindow, text, color);
			}
		}

		public void SetStartOnOff(bool state) {
			IDomainTextLabel tl = GetDomainTextLabel(TraceLabels, PlacementEnum.BottomLeft);
			tl.Show = state;
			if(TraceNumber == DisplayWindow.WindowActiveTraceNum) {
				DisplayControlHelper.SetStartFrequencyTextOnOff(DisplayWindow, state);
			}
		}

		public void SetStopOnOff(bool state) {
			IDomainTextLabel tl = GetDomainTextLabel(TraceLabels, PlacementEnum.BottomRight);
			tl.Show = state;
			if(TraceNumber == DisplayWindow.WindowActiveTraceNum) {
				DisplayControlHelper.SetStopFrequencyTextOnOff(DisplayWindow, state);
			}
		}

		public void SetDisTimeInfoOnOff(bool state) {
			IDomainTextLabel tl = GetDomainTextLabel(TraceLabels, PlacementEnum.BottomCenter);
			tl.Show = state;
			if(TraceNumber == DisplayWindow.WindowActiveTraceNum) {
				DisplayControlHelper.SetCableInfoTextOnOff(DisplayWindow, state);
			}
		}

		public void SetMeasurementTitleOnOff(bool state) {
			IDomainTextLabel tl = GetDomainTextLabel(TraceLabels, PlacementEnum.TopRight);
			tl.Show = state;
			if(TraceNumber == DisplayWindow.WindowActiveTraceNum) {
				DisplayControlHelper.SetMeasurementTitleTextOnOff(DisplayWindow, state);
			}
		}

		public void SetApplicationTitleOnOff(bool state) {
			IDomainTextLabel tl = GetDomainTextLabel(TraceLabels, PlacementEnum.TopLeft);
			tl.Show = state ;
			if(TraceNumber == DisplayWindow.WindowActiveTraceNum) {
				DisplayControlHelper.SetApplicationTitleTextOnOff(DisplayWindow, state);
			}
		}

		private void UpdateTraceLabel() {
			// Nothing is pushed without a window or while another trace is active; the stored
			// labels still keep the latest values for later.
			if(DisplayWindow == null || TraceNumber != DisplayWindow.WindowActiveTraceNum) {
				return;
			}

			IDomainTextLabel tl = GetDomainTextLabel(TraceLabels, PlacementEnum.BottomLeft);
			DisplayControlHelper.SetStartFrequencyText(DisplayWindow, tl.Text);
			DisplayControlHelper.SetStartFrequencyTextOnOff(DisplayWindow, tl.Show);

			tl = GetDomainTextLabel(TraceLabels, PlacementEnum.BottomRight);
			DisplayControlHelper.SetStopFrequencyText(DisplayWindow, tl.Text);
			DisplayControlHelper.SetStopFrequencyTextOnOff(DisplayWindow, tl.Show);

			tl = GetDomainTextLabel(TraceLabels, PlacementEnum.BottomCenter);
			DisplayControlHelper.SetCableInfoText(DisplayWindow, tl.Text);
			DisplayControlHelper.SetCableInfoTextOnOff(DisplayWindow, tl.Show);

			tl = GetDomainTextLabel(TraceLabels, PlacementEnum.TopRight);
			DisplayControlHelper.SetMeasurementTitleText(DisplayWindow, tl.Text);
			DisplayControlHelper.SetMeasurementTitleTextOnOff(DisplayWindow, tl.Show);

			// The TopCenter label is never pushed; the title also carries its foreground colour.
			tl = GetDomainTextLabel(TraceLabels, PlacementEnum.TopLeft);
			DisplayControlHelper.SetApplicationTitleText(DisplayWindow, tl.Text, tl.Foreground);
			DisplayControlHelper.SetApplicationTitleTextOnOff(DisplayWindow, tl.Show);


		}
	}
}
