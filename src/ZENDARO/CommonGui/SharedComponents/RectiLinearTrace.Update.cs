using System;
using System.Drawing;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace ZENDARO.CommonGui.SharedComponents
{
	/// <summary>
	/// The trace's update, graph group and clipping: a new data context is scaled into the trace
	/// points, the graph group picks the rectangular or the circular drawing.
	/// </summary>
	public partial class RectiLinearTrace
	{
		private EventHandler _touchEnablingChangedEvent;

		/// <summary>
		/// Polar and Smith charts draw through the circular graph; every other group is drawn on
		/// the rectangular grid.
		/// </summary>
		private bool IsCircularGroup
		{
			get { return (_graphGroup == GraphTypeGroup.Polar) || _graphGroup.IsCircular(); }
		}

		/// <summary>
		/// The delegates start on the rectangular graph: the background is the gradicule, an
		/// update scales the final data into the trace points.
		/// </summary>
		private void SetDefaultDelegates()
		{
			_circularGraph = new CircularGraphType { ParentTrace = this };
			_drawBackGroundDelegate = (graphics, backgroundGraphics) => Gradicule.OnRender(graphics, backgroundGraphics);
			_doUpdateDelegate = this.UpdateTraceDataBuffers;
			UpdateDrawDelegate(_graphGroup, _showLimitLines);
		}

		/// <summary>
		/// A new group changes the drawing and the update to that of its graph, and forces the
		/// trace points and the gradicule to be rebuilt.
		/// </summary>
		GraphTypeGroup ITrace.GraphGroup
		{
			get { return _graphGroup; }
			set
			{
				_graphGroup = value;
				if (IsCircularGroup)
				{
					_doUpdateDelegate = () =>
					{
						_circularGraph.ForegroundPen = ForegroundPen;
						_circularGraph.OnUpdateCircularTrace();
					};
					_circularGraph.IsRescaleCircularScreenPointsPending = true;
				}
				else
				{
					_doUpdateDelegate = this.UpdateTraceDataBuffers;
				}

				UpdateDrawDelegate(_graphGroup, _showLimitLines);
				GraphTypeChange = true;
				IsTraceSyncWithScaling = false;
				GraphInvalid = true;
			}
		}

		/// <summary>
		/// Takes the final data and the scaling the context carries (where it carries them), then
		/// brings the trace points up to date with the data.
		/// </summary>
		public virtual void Update(ITraceContext context)
		{
			if (context != null)
			{
				if (context.ViewFinalData != null)
				{
					ViewFinalData = context.ViewFinalData;
				}

				if (context.Scaling != null && context.Scaling != _scaling)
				{
					Scaling = context.Scaling;
				}
			}

			lock (Scaling.BufferLock)
			{
				_doUpdateDelegate();
			}
		}

		/// <summary>
		/// Pulls every trace point into the gradicule frame, so points beyond the top or bottom of
		/// the scale are drawn on its edge.
		/// </summary>
		public void InvokeClipping()
		{
			if (TracePoints == null || Scaling == null)
			{
				return;
			}

			var frame = Scaling.GradiculeFrame;
			lock (Scaling.BufferLock)
			{
				for (int i = 0; i < TracePoints.Length; i++)
				{
					var point = TracePoints[i];
					TracePoints[i] = new Point((int)RectiLinearTraceExtensions.Clamp(point.X, frame.Left, frame.Right),
					                           (int)RectiLinearTraceExtensions.Clamp(point.Y, frame.Top, frame.Bottom));
				}
			}
		}

		#region ZENDARO.VnaGui.View.IAnnotation Members

		Brush ZENDARO.VnaGui.View.IAnnotation.Brush
		{
			get { return Annotation.Brush; }
			set { Annotation.Brush = value; }
		}

		/// <summary>
		/// Draws the value labels into the label strip of maxWidth at the left of the trace.
		/// </summary>
		void ZENDARO.VnaGui.View.IAnnotation.OnRender(Graphics graphics, float maxWidth)
		{
			((ZENDARO.VnaGui.View.IAnnotation)this).Render(graphics, new Rectangle(left, top, (int)maxWidth, height));
		}

		/// <summary>
		/// Draws the value labels, clipped to rect.
		/// </summary>
		void ZENDARO.VnaGui.View.IAnnotation.Render(Graphics graphics, Rectangle rect)
		{
			using (var clip = new Region(rect))
			{
				graphics.Clip = clip;
				Annotation.OnRender(graphics);
				graphics.ResetClip();
			}
		}

		#endregion

		event EventHandler ZENDARO.VnaGui.View.ITouchControl.TouchEnablingChangedEvent
		{
			add { _touchEnablingChangedEvent += value; }
			remove { _touchEnablingChangedEvent -= value; }
		}
	}
}
