using System.Drawing;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// 繪製圖例線條的類別
    /// </summary>
    /// <remarks>RenderableLine類別的Subclass</remarks>
    public class RenderableLegendLine : RenderableLine
    {
        /// <summary>
        /// 初始化 RenderableLegendLine 類別的新執行個體。
        /// </summary>
        /// <remarks>重新設定為預設值。</remarks>
        public RenderableLegendLine() : base()
        {
            
        }

        /// <summary>
        /// 計算圖例線條的Bounds
        /// </summary>
        /// <returns RectangleF[]>圖例線條bounds陣列。</returns>
        protected override RectangleF[] GetBounds()
        {
            // One rectangle around the whole short legend line, grown vertically by the hover-band
            // width so a horizontal line gets a non-zero height.
            RectangleF bounds = path.GetBounds();
            bounds.Inflate(0.0f, 0.02f);

            return new RectangleF[] { bounds };
        }
    }

}
