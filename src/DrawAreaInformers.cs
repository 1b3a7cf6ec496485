using System.Drawing;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// <ja>
	/// グラフ描画エリアで描画範囲やグラフ領域を提供するクラス。
	/// DrawAreaInformers#Empty は呼出側の都合で使われている。
	/// </ja>
	/// <en>
	/// The class provides the rendering area and the area for graph on a graph draw area.
	/// DrawAreaInformers#Empty is used on the access side conveniences.
	/// </en>
	/// </summary>
	public class DrawAreaInformers : IDrawAreaInformer
	{
		#region member variables

		/// <summary>
		/// <ja>
		/// 空の情報
		/// </ja>
		/// <en>
		/// Empty informer
		/// </en>
		/// </summary>
		public static readonly IDrawAreaInformer Empty
			= new DrawAreaInformers();

		/// <summary>
		/// The informer is immutable; its rectangles are set once in the private constructor.
		/// </summary>
		private readonly RectangleF graphRatio;
		private static readonly RectangleF dummyGraphRatio = new RectangleF(0,0,0,0);
		private readonly RectangleF renderRatio;
		/// <summary>
		/// The empty informer has a zero-size graph area and a render area covering the whole unit
		/// square (0, 0, 1, 1).
		/// </summary>
		private static readonly RectangleF dummyRenderRatio = new RectangleF(0, 0, 1, 1);

		#endregion

		#region constructor

		/// <summary>
		/// <ja>
		/// オブジェクトを生成する。
		/// 空の情報を持つ
		/// </ja>
		/// <en>
		/// Creates a new instance.
		/// </en>
		/// </summary>
		private DrawAreaInformers()
		{
			// The private constructor means Empty is the only instance this class can produce.
			this.graphRatio = dummyGraphRatio;
			this.renderRatio = dummyRenderRatio;
		}

		#endregion		

		#region properties

		/// <summary>
		/// <ja>
		/// グラフ領域を描画領域に対する比率で取得する
		/// </ja>
		/// <en>
		/// Gets the ratio of the graph to the drawing area.
		/// </en>
		/// </summary>
		public RectangleF GraphRatio
		{
			get { return this.graphRatio; }
		}

		/// <summary>
		/// <ja>
		/// 描画領域全体を1としたときの、グラフ描画領域を描画する領域の比率
		/// </ja>
		/// <en>
		/// Ratio of renderable area
		/// </en>
		/// </summary>
		public RectangleF RenderRatio
		{
			get { return this.renderRatio; }
		}

		#endregion		
	}
}
