/*
 * Pairs one point annotation's stored settings with the entry that draws it, and keeps the two in
 * step. The service holds the position in real axis units and the renderer holds it in normalized
 * units, so every position change passes through the axis normalizers in one direction or the
 * other. Each setter writes the service first, then mirrors the same value into the renderer. Font
 * size comes from either a fixed point size or a relative size class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Applications;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class GraphAnnotator : MultiAutoRefHolder
    {
        /// <summary>
        /// Point sizes used when the font has a relative size class, from largest to smallest; a
        /// fixed point size bypasses them.
        /// </summary>
        const float largestFontSize = 10f;
        const float largeFontSize = 9f;
        const float mediumFontSize = 8f;
        const float smallFontSize = 7f;
        const float smallestFontSize = 6f;

        // The default value of properties
        static readonly Color defaultForeColor = Color.Black;
        static readonly Color defaultBackColor = Color.White;
        const string defaultText = "(Type the annotation here.)";
        const bool defaultFraming = true;

        readonly IPointAnnotation service;
        readonly IAxisSetup xAxis;
        readonly IAxisSetup yAxis;
        /// <summary>
        /// Drawing entry built once from the service; its Location is in normalized coordinates,
        /// not real ones.
        /// </summary>
        readonly RenderableMultiAnnotation.AnnotationEntry renderer;

        public GraphAnnotator(IPointAnnotation service, IAxisSetup xAxis, IAxisSetup yAxis)
            : base(service, xAxis, yAxis)
        {
            Throw.ForNullArgs(service, xAxis, yAxis);

            this.service = service;
            this.xAxis = xAxis;
            this.yAxis = yAxis;
            IFontPreferenceSetup font = service.Font;
            // The variable-size flag is true whenever a relative size class is set, so
            // RelativeTextSize.Empty gives false.
            renderer = new RenderableMultiAnnotation.AnnotationEntry(
                service.Text,
                new PointF((float)xAxis.Normalizer.Normalize(service.RealX),
                           (float)yAxis.Normalizer.Normalize(service.RealY)),
                service.ForeColor,
                service.BackColor,
                Color.Empty,
                GetFontSize(font),
                font.FontName,
                !font.RelativeSize.Equals(RelativeTextSize.Empty),
                service.Framing,
                StringFormat.GenericDefault);
        }

        /// <summary>
        /// Overwrites the service's text, colors and framing with the defaults and places it at the
        /// minimum X and maximum Y of the axis ranges before wrapping it; font settings are left as
        /// they are.
        /// </summary>
        public static GraphAnnotator CreateDefault(IPointAnnotation service, IAxisSetup xAxis, IAxisSetup yAxis)
        {
            service.Text = defaultText;
            service.RealX = xAxis.Range.MinValue.Value;
            service.RealY = yAxis.Range.MaxValue.Value; 
            service.ForeColor = defaultForeColor;
            service.BackColor = defaultBackColor;
            service.Framing = defaultFraming;

            return new GraphAnnotator(service, xAxis, yAxis);
        }

        public IPointAnnotation Service { get { return service; } }
        public RenderableMultiAnnotation.AnnotationEntry Renderer { get { return renderer; } }

        public void SetText(string value)
        {
            service.Text = value;
            renderer.Text = value;
        }

        public void SetLocation(float realX, float realY)
        {
            service.RealX = realX;
            service.RealY = realY;
            renderer.Location = new PointF((float)xAxis.Normalizer.Normalize(realX), (float)yAxis.Normalizer.Normalize(realY));
        }

        /// <summary>
        /// Works the other way from SetLocation: the offset is applied in normalized space, then
        /// the new location is denormalized back into the service, so a move of 0.1 from normalized
        /// 0.2 stores the real value that maps to 0.3.
        /// </summary>
        public void MoveOffset(float normalizedOffsetX, float normalizedOffsetY)
        {
            renderer.Location = new PointF(renderer.Location.X + normalizedOffsetX, renderer.Location.Y + normalizedOffsetY);
            service.RealX = xAxis.Normalizer.Denormalize(renderer.Location.X);
            service.RealY = yAxis.Normalizer.Denormalize(renderer.Location.Y);
        }

        public void SetForeColor(Color value)
        {
            service.ForeColor = value;
            renderer.ForeColor = value;
        }

        public void SetBackColor(Color value)
        {
            service.BackColor = value;
            renderer.BackColor = value;
        }

        public void SetFontName(string value)
        {
            service.Font.FontName = value;
            renderer.FontName = value;
        }

        public void SetFrameVisible(bool value)
        {
            service.Framing = value;
            renderer.FrameVisible = value;
        }
        
        /// <summary>
        /// Stores both the relative class and the point size, then recomputes the drawing size from
        /// the service, so a set relative class wins over the point size.
        /// </summary>
        public void SetFontSize(RelativeTextSize relativeSize, float fontPoint)
        {
            service.Font.RelativeSize = relativeSize;
            service.Font.Size = fontPoint;
            renderer.FontSize = GetFontSize(service.Font);
            renderer.VariableFontSize = !relativeSize.Equals(RelativeTextSize.Empty);
        }

        /// <summary>
        /// Re-derives the drawing location from the stored real coordinates with the normalizers as
        /// they are now, so it matches again after the real-to-normalized mapping changes.
        /// </summary>
        public void UpdateLocation()
        {
            renderer.Location = new PointF((float)xAxis.Normalizer.Normalize(service.RealX), (float)yAxis.Normalizer.Normalize(service.RealY));
        }

        /// <summary>
        /// A relative size of Empty means a fixed size, so the stored point size is returned as is;
        /// otherwise the five getters, passed largest to smallest, let the transform pick the
        /// constant for the class, e.g. the largest class gives 10.
        /// </summary>
        static float GetFontSize(IFontPreferenceSetup font)
        {
            if (font.RelativeSize.Equals(RelativeTextSize.Empty))
            {
                return font.Size;
            }

            using (var predicates = new RelativeTextSizeTransform.FloatPredicate(
                GetLargestFontSize,
                GetLargeFontSize,
                GetMediumFontSize,
                GetSmallFontSize,
                GetSmallestFontSize))
            {
                return predicates.Predicate(font.RelativeSize);
            }
        }

        static float GetLargestFontSize()
        {
            return largestFontSize;
        }

        static float GetLargeFontSize()
        {
            return largeFontSize;
        }

        static float GetMediumFontSize()
        {
            return mediumFontSize;
        }

        static float GetSmallFontSize()
        {
            return smallFontSize;
        }

        static float GetSmallestFontSize()
        {
            return smallestFontSize;
        }
    }
}
