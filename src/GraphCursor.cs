/*
 * Keeps a graph cursor's render objects in step with an analysis cursor data object. Keyboard
 * steps, mouse drags, explicit values and marker jumps all store a new normalized point through
 * cursorData. PresetRendering then reads back the enabled and active status and the coordinates,
 * pushes them to the render cursor and builds the readout text. SetUp supplies analysis,
 * preferences and cursor data together, the Renders setter hooks up the mouse handlers, and Render
 * commits what PresetRendering prepared. Status changes raise EnabledChanged and ActiveChanged,
 * each completed move raises Moved, and the static Empty instance ignores SetUp and Renders
 * assignment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
	#region public class GraphCursor : MultiAutoRefHolder
	/// <summary>
	/// Provides cursor management for graph plot.
	/// </summary>
	public class GraphCursor : MultiAutoRefHolder
	{
		/// <summary>
		/// Shared placeholder cursor that stays detached from any data or render set.
		/// </summary>
		public static readonly GraphCursor Empty = new GraphCursor();
		#region const string INFOTEXTFORMAT
		/// <summary>
		/// Readout layout: the X value, then the first and second Y value, each already formatted
		/// with its unit or replaced by INFOTEXT_INVALID.
		/// </summary>
		private const string
			INFOTEXTFORMAT = "CURSOR(  {0:s}  {1:s}  {2:s} )";
		#endregion
		#region const strinf INFOTEXT_INVALID
		/// <summary>
		/// Shown in place of a Y value whose axis index from GetAxisIndex is negative.
		/// </summary>
		private const string
			INFOTEXT_INVALID = "------";
		#endregion
		#region const int DIGITS_CURSORVALUE
		/// <summary>
		/// Default digit count for fixed-format readouts until ApplyPreferences supplies
		/// CursorDigits.
		/// </summary>
		private const int
			DIGITS_CURSORVALUE = 6;
		#endregion

		#region IAnalysisCursor cursorData
		/// <summary>
		/// Holds the normalized point and the enabled/active status. It is null whenever SetUp was
		/// not given both an analysis and cursor data, and then every move method returns early.
		/// </summary>
		private IAnalysisCursor
			cursorData;
		#endregion
		#region IGraphAnalysisSetup analysis
		/// <summary>
		/// Non-null exactly when cursorData is non-null, because SetUp, the constructor and Dispose
		/// set or clear both together; PresetRendering relies on this when it reads axis indices.
		/// </summary>
		private IGraphAnalysisSetup
			analysis;
		#endregion
		#region GraphPreferenceSnapshot preferenceSnapshot
		private GraphPreferenceSnapshot
			preferenceSnapshot;
		#endregion
		#region CursorRenderSet renders
		private CursorRenderSet
			renders;
		#endregion
		#region bool enabled
		/// <summary>
		/// Cached from cursorData by PresetRendering, so the change events fire only when the
		/// read-back status differs from this value.
		/// </summary>
		private bool
			enabled;
		#endregion
		#region bool active
		private bool
			active;
		#endregion
		#region bool empty
		private bool
			empty;
		#endregion
		#region NumberDisplayFormat valueFormat
		/// <summary>
		/// Normal selects fixed digits with valueDigits; any other value gives SI-prefixed
		/// formatting.
		/// </summary>
		private NumberDisplayFormat
			valueFormat;
		#endregion
		#region int valueDigits
		private int
			valueDigits;
		#endregion

		/// <summary>
		/// Each starts with a no-op handler, so the On... methods can invoke them without a null
		/// check.
		/// </summary>
		private event EventHandler
			moved,
			click,
			activeChanged,
			enabledChanged;

		private static void Fallback(object sender, EventArgs e)
		{
		}

		static GraphCursor()
		{
			// Static field initializers run before this body, so Empty already exists here.
			Empty.empty = true;
		}

		#region bool Highlight {get;set;}
		public bool Highlight
		{
			get
			{
				// Reads as false while the cursor is disabled, even if the render object still
				// holds a highlight.
				return enabled && renders.Cursor.Highlight;
			}
			set
			{
				renders.Cursor.Highlight = value;
			}
		}
		#endregion

		#region bool IsMouseHovering {get;}
		public bool IsMouseHovering
		{
			get
			{
				return renders.Cursor.IsMouseHovering;
			}
		}
		#endregion

		#region constructors
		public GraphCursor()
		{
			#region vivid
			analysis = null;
			preferenceSnapshot = null;
			cursorData = null;
			enabled = false;
			active = false;
			empty = false;
			valueFormat = NumberDisplayFormat.Normal;
			valueDigits = DIGITS_CURSORVALUE;
			moved = new EventHandler(Fallback);
			click = new EventHandler(Fallback);
			activeChanged = new EventHandler(Fallback);
			enabledChanged = new EventHandler(Fallback);
			renders = CursorRenderSet.Empty;
			#endregion
		}
		#endregion
		#region IDisposable
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (renders != null)
				{
					// Unhooks the mouse handlers before dropping the render set, so the render
					// objects stop calling into this cursor.
					renders.Cursor.Moved -= new MouseMoveOffsetHandler(MoveToPoint);
					renders.Cursor.Click -= new MouseClickHandler(Cursor_Click);
					renders = null;
				}
				analysis = null;
				preferenceSnapshot = null;
				cursorData = null;
			}
			base.Dispose (disposing);
		}
		#endregion

		#region public void SetUp(IGraphAnalysisSetup, AnalysisPreferences, IAnalysisCursor)
		public void SetUp(IGraphAnalysisSetup argAnalysis, GraphPreferenceSnapshot argPreferenceSnapshot, IAnalysisCursor argCursorData)
		{
			// Analysis and cursor data are taken only as a pair; if either is null, both are
			// cleared and the following PresetRendering disables the cursor. Preferences are
			// applied before PresetRendering so the readout uses the new format and digits.
			if (empty)
			{
				return;
			}

			if (argAnalysis != null && argCursorData != null)
			{
				analysis = argAnalysis;
				cursorData = argCursorData;
			}
			else
			{
				analysis = null;
				cursorData = null;
			}
			preferenceSnapshot = argPreferenceSnapshot;
			RenewAutoRefs(cursorData);
			ApplyPreferences(preferenceSnapshot);
			PresetRendering();
		}
		#endregion

		#region public CursorRenderSet Renders
		public CursorRenderSet Renders
		{
			get
			{
				return renders;
			}
			set
			{
				if (empty)
				{
					return;
				}

				#region detach
				// Handlers are removed from the old set first, so a replaced render set no longer
				// moves this cursor.
				renders.Cursor.Moved -= new MouseMoveOffsetHandler(MoveToPoint);
				renders.Cursor.Click -= new MouseClickHandler(Cursor_Click);
				#endregion
				#region attach
				// A null value falls back to CursorRenderSet.Empty so later renders.Cursor
				// accesses have a target; colors and the readout are then reapplied to the new
				// objects.
				renders = (value != null) ? value : CursorRenderSet.Empty;
				renders.Cursor.Moved += new MouseMoveOffsetHandler(MoveToPoint);
				renders.Cursor.Click += new MouseClickHandler(Cursor_Click);
				#endregion
				ApplyPreferences(preferenceSnapshot);
				PresetRendering();
			}
		}
		#endregion
		#region public void ApplyPreferences(GraphPreferenceSnapshot)
		public void ApplyPreferences(GraphPreferenceSnapshot preferenceSnapshot)
		{
			// The argument is stored even when null, which clears the saved snapshot but leaves
			// the colors and format already applied. The inactive color is set as the plain color
			// and CursorColor as the active one.
			if ((this.preferenceSnapshot = preferenceSnapshot) != null)
			{
				renders.Cursor.SetColor(this.preferenceSnapshot.InactiveCursorColor);
				renders.Cursor.SetActiveColor(this.preferenceSnapshot.CursorColor);
				valueFormat = (NumberDisplayFormat)(preferenceSnapshot.CursorFormat);
				valueDigits = preferenceSnapshot.CursorDigits;
			}
		}
		#endregion

		#region public bool Enabled
		public bool Enabled
		{
			get
			{
				return enabled;
			}
		}
		#endregion
		#region public bool Active
		public bool Active
		{
			get
			{
				return active;
			}
		}
		#endregion

		#region public void Activate()
		public void Activate()
		{
			// Status changes made by cursorData.Activate are read back by PresetRendering, which
			// raises ActiveChanged if the flag flipped.
			if (cursorData != null)
			{
				cursorData.Activate();
				PresetRendering();
			}
		}
		#endregion
		#region public void Move(CursorMove)
		public void Move(CursorMove direction)
		{
			Move (direction, CursorMoveType.Normal);
		}
		#endregion
		#region public void Move(CursorMove, CursorMoveType)
		public void Move(CursorMove direction, CursorMoveType type)
		{
			// One step is 0.001 in normalized units, and ten times that for Fast; for example
			// Right with Fast gives dX = 0.01, dY = 0. A direction not listed leaves both offsets
			// at zero, yet MoveOffset still runs and raises Moved.
			float
				dX = 0,
				dY = 0;
			switch (direction)
			{
				case CursorMove.Up:		dY = 0.001f;	break;
				case CursorMove.Down:	dY = -0.001f;	break;
				case CursorMove.Left:	dX = -0.001f;	break;
				case CursorMove.Right:	dX = 0.001f;	break;
			}
			switch (type)
			{
				case CursorMoveType.Normal:													break;
				case CursorMoveType.Fast:		dX *= 10;	dY *= 10;						break;
			}
			MoveOffset (dX, dY);
		}
		#endregion
		#region private void MoveOffset(float, float)
		private void MoveOffset(float offsetX, float offsetY)
		{
			// Adds the offset to the current normalized point and clamps it to the drawing area's
			// RenderRatio; for example x = 0.995 plus 0.01 against Right = 1.0 ends at 1.0.
			if (cursorData == null || !this.enabled)
			{
				return;
			}
			if (Double.IsNaN(offsetX) || Double.IsNaN(offsetY))
			{
				return;
			}
			double
				x,
				y;
			RectangleF
				renderRatio = renders.DrawArea.RenderRatio;

			cursorData.GetNormalPoint(out x, out y);
			// Rounding to seven places removes float-to-double widening noise, so 0.001f adds
			// 0.001 rather than about 0.0010000000475.
			x += Math.Round (offsetX, 7);
			y += Math.Round (offsetY, 7);
			// For RectangleF, Top is Y and Bottom is Y plus Height, so the clamp keeps y between
			// those bounds.
			x = Math.Max (x, renderRatio.Left);
			x = Math.Min (x, renderRatio.Right);
			y = Math.Max (y, renderRatio.Top);
			y = Math.Min (y, renderRatio.Bottom);
			cursorData.SetNormalPoint(x, y);
			PresetRendering();

			OnMoved();
		}
		#endregion
		#region private void MoveToPoint(float, float)
		private void MoveToPoint(float pointX, float pointY)
		{
			// Attached to the render cursor's Moved event; it treats its arguments as an absolute
			// normalized point and applies the same clamp as MoveOffset without reading the
			// current point.
			if (cursorData == null || !this.enabled)
			{
				return;
			}
			if (Double.IsNaN(pointX) || Double.IsNaN(pointY))
			{
				return;
			}

			double
				x = pointX,
				y = pointY;
			RectangleF
				renderRatio = renders.DrawArea.RenderRatio;
			x = Math.Max (x, renderRatio.Left);
			x = Math.Min (x, renderRatio.Right);
			y = Math.Max (y, renderRatio.Top);
			y = Math.Min (y, renderRatio.Bottom);
			cursorData.SetNormalPoint(x, y);
			PresetRendering();

			OnMoved();
		}
		#endregion
		#region public void SetPoint(double, double, IAxisSetup)
		/// <summary>
		/// Moves cursor, which has a member of IAnalysisCursor, to a point specified by arguments.
		/// </summary>
		/// <param name="xValue">The x value of a point the cursor is move to.</param>
		/// <param name="yValue">The y value of a point the cursor is move to.</param>
		/// <param name="axis">The axis to stick the cursor specified by arguments.</param>
		public void SetPoint(double xValue, double yValue, IAxisSetup axis)
		{
			if (cursorData == null || !this.enabled || axis == null)
			{
				return;
			}

			// The value-to-position conversion is left to cursorData with the given axis; no clamp
			// is applied here.
			cursorData.SetPoint(xValue, yValue, axis);
			PresetRendering();

			OnMoved();
		}
		#endregion
		#region public void ToMarker()
		public void ToMarker()
		{
			if (cursorData == null || !this.enabled)
			{
				return;
			}
			// cursorData chooses the marker position; the cursor is then refreshed and Moved
			// raised like any other move.
			cursorData.GoToMarker();
			PresetRendering();

			OnMoved();
		}
		#endregion

		#region public void PresetRendering()
		public void PresetRendering()
		{
			// Pulls status from cursorData (both false without it) and raises the change events
			// only for flags that changed. The render cursor is shown only while enabled. When
			// enabled, it reads the axis indices and point and places the cursor; only while
			// active does it rebuild the readout, so an inactive cursor keeps its last text.
			bool
				newEnabled,
				newActive;
			if (cursorData != null)
			{
				cursorData.GetStatus(out newEnabled, out newActive);
			}
			else
			{
				newEnabled = false;
				newActive = false;
			}

			// Each flag is stored before its event is raised, so handlers already see the new
			// Enabled and Active values.
			if (newEnabled != enabled)
			{
				enabled = newEnabled;
				OnEnabledChanged();
			}
			else
			{
				enabled = newEnabled;
			}
			if (newActive != active)
			{
				active = newActive;
				OnActiveChanged();
			}
			else
			{
				active = newActive;
			}
			renders.Cursor.Visible = enabled;
			renders.Cursor.Active = active;
			if (enabled)
			{
				double
					x,
					y;
				IQualifiedDouble
					xValue,
					yValue1,
					yValue2;
				int
					xIndex,
					yIndex1,
					yIndex2;
				// analysis is non-null here because SetUp pairs it with cursorData, and enabled
				// can be true only when cursorData is set.
				analysis.GetAxisIndex(out xIndex, out yIndex1, out yIndex2);
				cursorData.GetProperties(yIndex1, yIndex2, out x, out y, out xValue, out yValue1, out yValue2);
				renders.Cursor.SetLocation(new PointF((float)x, (float)y));
				if (active)
				{
					string
						x2,
						y12,
						y22;

					IAxisSetup
						axisX = analysis.XAxis;

						IAxisSetupCollection
						axesY = analysis.YAxes;
					
					if (this.valueFormat == NumberDisplayFormat.Normal)
					{
						x2 = Utility.GetFixedValueString(xValue,
							valueDigits,
							axisX.Descriptor.Unit);
					}
					else
					{
						x2 = Utility.GetValueString(xValue,
							axisX.Descriptor.Unit,
							true,
							NumberDisplayFormat.SiUnit);
					}
					// A negative index means no axis for that Y slot, so its readout shows
					// INFOTEXT_INVALID instead of indexing axesY.
					if (yIndex1 >= 0)
					{
						if (this.valueFormat == NumberDisplayFormat.Normal)
						{
							y12 = Utility.GetFixedValueString(yValue1,
								valueDigits,
								axesY[yIndex1].Descriptor.Unit);
						}
						else
						{
							y12 = Utility.GetValueString(yValue1,
								axesY[yIndex1].Descriptor.Unit,
								true,
								NumberDisplayFormat.SiUnit);
						}
					}
					else
					{
						y12 = INFOTEXT_INVALID;
					}
					if (yIndex2 >= 0)
					{
						if (this.valueFormat == NumberDisplayFormat.Normal)
						{
							y22 = Utility.GetFixedValueString(yValue2,
								this.valueDigits,
								axesY[yIndex2].Descriptor.Unit);
						}
						else
						{
							y22 = Utility.GetValueString(yValue2,
								axesY[yIndex2].Descriptor.Unit,
								true,
								NumberDisplayFormat.SiUnit);
						}
					}
					else
					{
						y22 = INFOTEXT_INVALID;
					}
					renders.InfoText.SetText(
						string.Format(INFOTEXTFORMAT, x2, y12, y22));
				}
			}
		}
		#endregion
		#region public void Render()
		public void Render()
		{
			// Commits the state that PresetRendering prepared on the cursor and readout objects;
			// nothing here recomputes the position or text.
			renders.Cursor.ApplyChanges();
			renders.InfoText.ApplyChanges();
		}
		#endregion

		#region event ActiveChanged
		public event EventHandler ActiveChanged
		{
			add
			{
				activeChanged += value;
			}
			remove
			{
				activeChanged -= value;
			}
		}
		protected void OnActiveChanged()
		{
			// Called from PresetRendering after the active flag has been updated.
			activeChanged(this, EventArgs.Empty);
		}
		#endregion
		#region event EnabledChanged
		public event EventHandler EnabledChanged
		{
			add
			{
				enabledChanged += value;
			}
			remove
			{
				enabledChanged -= value;
			}
		}
		protected void OnEnabledChanged()
		{
			enabledChanged(this, EventArgs.Empty);
		}
		#endregion
		#region event Moved
		public event EventHandler Moved
		{
			add
			{
				moved += value;
			}
			remove
			{
				moved -= value;
			}
		}
		protected void OnMoved()
		{
			// Raised by every move method after the point is stored and the render state
			// refreshed.
			moved(this, EventArgs.Empty);
		}
		#endregion

		#region event Click
		public event EventHandler Click
		{
			add
			{
				click += value;
			}
			remove
			{
				click -= value;
			}
		}
		private void OnClick()
		{
			click(this, EventArgs.Empty);
		}
		private void Cursor_Click()
		{
			// Handler for the render cursor's Click. It raises Click before refreshing, so any
			// status change made by Click handlers shows in the rendering.
			OnClick();
			PresetRendering();
		}
		#endregion

		public bool CheckPointIsNear(float x, float y)
		{
			return false;
		}
	}
	#endregion
}
