using System;
using System.Collections;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>Represents a set of renders to display on the template measurement chart.</summary>
    /// <seealso cref="ILineView"/>
    public class LineRenderSet : IDisposable
    {
		#region Static members

        /// <summary>represents an instance this type which does not represent anything to render.</summary>
        public static readonly LineRenderSet Empty = new LineRenderSet();

        #endregion

        #region Instance Members

        private RenderableLine line;
        private CursorRenderSet cursor1;
        private CursorRenderSet cursor2;
        private RenderableText leftGradLabel;
        private RenderableText leftGrad;
        private RenderableText leftIntcpLabel;
        private RenderableText leftIntcp;
        private RenderableText rightGradLabel;
        private RenderableText rightGrad;
        private RenderableText rightIntcpLabel;
        private RenderableText rightIntcp;
        private RenderableText bottomIntcpLabel;
        private RenderableText bottomIntcp;
        private RenderableText[] texts;
        private IDrawAreaInformer drawArea;
        private EventHandler renderRequested;

		private bool disposed;

        #endregion

        #region Internal Events

        /// <summary>Raised when need to render is occurred.</summary>
        public event EventHandler RenderRequested
        {
            add { this.renderRequested += value; }
            remove { this.renderRequested -= value; }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// No-op handler so renderRequested is never null when OnRenderRequested invokes it.
        /// </summary>
        private void Fallback(object sender, EventArgs e)
        {
        }

        #endregion

        #region Constructor

		/// <summary>
		/// Only used to build Empty, which has empty line and cursor renders and no texts.
		/// </summary>
		private LineRenderSet()
		{
			this.line = RenderableLine.Empty;
			this.cursor1 = CursorRenderSet.Empty;
			this.cursor2 = CursorRenderSet.Empty;
			this.leftGradLabel = new RenderableText();
			this.leftGrad = new RenderableText();
			this.leftIntcpLabel = new RenderableText();
			this.leftIntcp = new RenderableText();
			this.rightGradLabel = new RenderableText();
			this.rightGrad = new RenderableText();
			this.rightIntcpLabel = new RenderableText();
			this.rightIntcp = new RenderableText();
			this.bottomIntcpLabel = new RenderableText();
			this.bottomIntcp = new RenderableText();
			// An empty texts array means the Empty instance exposes no text renders through Texts.
			this.texts = new RenderableText[0];
            this.drawArea = DrawAreaInformers.Empty;
            this.renderRequested = new EventHandler(this.Fallback);
		}

        /// <summary>Constructs this object.</summary>
        public LineRenderSet(
            RenderableText argLeftGradLabel,
            RenderableText argLeftGrad,
            RenderableText argLeftIntcpLabel,
            RenderableText argLeftIntcp,
            RenderableText argRightGradLabel,
            RenderableText argRightGrad,
            RenderableText argRightIntcpLabel,
            RenderableText argRightIntcp,
            RenderableText argBottomIntcpLabel,
            RenderableText argBottomIntcp,
            RenderableText argCursorInfo)
        {
            Throw.ForNullArgs(
                argLeftGradLabel,
                argLeftGrad,
                argLeftIntcpLabel,
                argLeftIntcp,
                argRightGradLabel,
                argRightGrad,
                argRightIntcpLabel,
                argRightIntcp,
                argBottomIntcpLabel,
                argBottomIntcp,
                argCursorInfo);

            this.line = new RenderableLine();
            // Both cursors share the same cursor-info text render.
            this.cursor1 = new CursorRenderSet(argCursorInfo);
            this.cursor2 = new CursorRenderSet(argCursorInfo);
            this.leftGradLabel = argLeftGradLabel;
            this.leftGrad = argLeftGrad;
            this.leftIntcpLabel = argLeftIntcpLabel;
            this.leftIntcp = argLeftIntcp;
            this.rightGradLabel = argRightGradLabel;
            this.rightGrad = argRightGrad;
            this.rightIntcpLabel = argRightIntcpLabel;
            this.rightIntcp = argRightIntcp;
            this.bottomIntcpLabel = argBottomIntcpLabel;
            this.bottomIntcp = argBottomIntcp;
            // The cursor-info text is not part of texts; it belongs only to the cursors.
            this.texts = new RenderableText[]
            {
                this.leftGradLabel,
                this.leftGrad,
                this.leftIntcpLabel,
                this.leftIntcp,
                this.rightGradLabel,
                this.rightGrad,
                this.rightIntcpLabel,
                this.rightIntcp,
                this.bottomIntcpLabel,
                this.bottomIntcp
            };
            this.drawArea = DrawAreaInformers.Empty;
            this.renderRequested = new EventHandler(this.Fallback);
        }

		#endregion

        #region Methods

        /// <override />
        public void Dispose()
		{
			if (this.disposed == false)
			{
                line.Dispose();
				cursor1.Dispose();
				cursor2.Dispose();
				// The text renders are passed in by the caller and are not disposed here; after
				// disposal Texts returns null.
				texts = null;
				disposed = true;
			}
		}

        /// <summary>Imitates all of renders of <paramref name="org"/>.</summary>
        public void Imitate(LineRenderSet org)
        {
            Throw.ForNull(org);

            // Only the line and cursors are copied; text renders and the draw area are not copied.
            this.line.Imitate(org.line);
            this.cursor1.Imitate(org.cursor1);
            this.cursor2.Imitate(org.cursor2);
        }
        /// <summary>Applies preview preferences to this object.</summary>
        public void ApplyPreviewPreferences(IPreviewPreferenceSuite preferences, IGraphAnalysisSetup graphSetup, int lineIndex)
        {
            Throw.ForNullArgs(preferences, graphSetup);
            if (graphSetup.Enabled == false)
            {
                return;
            }

            // Only line indices 0 and 1 have preferred dash styles; any other index leaves the
            // renders unchanged.
            if (lineIndex == 0 || lineIndex == 1)
            {
                IGraphPreferenceSetup graph = preferences.Graph;
                IGraphPreviewPreferenceSetup gpp = preferences.GraphPreview;
                DashStyle dashStyle = lineIndex == 0 ? gpp.Line1DashStyle : gpp.Line2DashStyle;

                // The active colour is the configured line colour and the normal colour is the
                // inactive one, so the line looks dimmed unless it is active.
                line.SetActiveColor(graph.LineColor);
                line.SetColor(graph.InactiveLineColor);
                line.SetDashStyle(dashStyle);

                cursor1.ApplyPreviewPreferences(preferences, graphSetup);
                cursor2.ApplyPreviewPreferences(preferences, graphSetup);
            }
        }

        /// <summary>Gets each of renders in this render set. Never returns null.</summary>
        public IRender[] OwnRenders
        {
            get
            {
                ArrayList renders = new ArrayList();
                // Text renders, including the cursor info, are not part of the result.
                renders.Add(line);
                renders.AddRange(cursor1.OwnRenders);
                renders.AddRange(cursor2.OwnRenders);
                return (IRender[])renders.ToArray(typeof(IRender));
            }
        }
        /// <summary>Gets the information pvrovider which informs you about the graphic device surface information.</summary>
        public IDrawAreaInformer DrawArea
        {
            get { return this.drawArea; }
            set
            {
                this.drawArea = value != null ? value : DrawAreaInformers.Empty;
                // Only the line and cursors receive the draw area; the text renders keep whatever
                // area they already had.
                this.line.DrawArea = this.drawArea;
                this.cursor1.DrawArea = this.drawArea;
                this.cursor2.DrawArea = this.drawArea;
            }
        }

        private void OnRenderRequested()
        {
            this.renderRequested(this, EventArgs.Empty);
        }

        #endregion

        #region Public Operations

        /// <summary>Causes a event that notifies the rendering is requested.</summary>
        public void Render()
        {
            this.OnRenderRequested();
        }

        #endregion

        #region Properties

        /// <summary>Gets the renderer of main line. Never returns null.</summary>
        public RenderableLine Line { get { return this.line; } }

        /// <summary>Gets the renderer of the first cursor. Never returns null.</summary>
        public CursorRenderSet Cursor1 { get { return this.cursor1; } }

        /// <summary>Gets the renderer of the second cursor. Never returns null.</summary>
        public CursorRenderSet Cursor2 { get { return this.cursor2; } }

        /// <summary>Gets the all text renders comprising this render set. Never returns null.</summary>
        public RenderableText[] Texts { get { return this.texts; } }
        /// <summary>Gets the text renderer of the label for left gradient. Never returns null.</summary>
        public RenderableText LeftGradLabel { get { return this.leftGradLabel; } }
        /// <summary>Gets the text renderer for left gradient. Never returns null.</summary>
        public RenderableText LeftGrad { get { return this.leftGrad; } }
        /// <summary>Gets the text renderer of the label for left intecept. Never returns null.</summary>
        public RenderableText LeftIntcpLabel { get { return this.leftIntcpLabel; } }
        /// <summary>Gets the text renderer for left intecept. Never returns null.</summary>
        public RenderableText LeftIntcp { get { return this.leftIntcp; } }
        /// <summary>Gets the text renderer of the label for right gradient. Never returns null.</summary>
        public RenderableText RightGradLabel { get { return this.rightGradLabel; } }
        /// <summary>Gets the text renderer for right gradient. Never returns null.</summary>
        public RenderableText RightGrad { get { return this.rightGrad; } }
        /// <summary>Gets the text renderer of the label for right intercept. Never returns null.</summary>
        public RenderableText RightIntcpLabel { get { return this.rightIntcpLabel; } }
        /// <summary>Gets the text renderer for right intercept. Never returns null.</summary>
        public RenderableText RightIntcp { get { return this.rightIntcp; } }
        /// <summary>Gets the text renderer of the label for bottom intercept. Never returns null.</summary>
        public RenderableText BottomIntcpLabel { get { return this.bottomIntcpLabel; } }
        /// <summary>Gets the text renderer for bottom intercept. Never returns null.</summary>
        public RenderableText BottomIntcp { get { return this.bottomIntcp; } }
        #endregion
    }
}
