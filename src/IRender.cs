/*
 * Declares a disposable render object that raises Erased and Redraw events, draws into a Graphics
 * either within given bounds or whole, takes and drops a RenderingStack, and receives mouse down,
 * move and up events.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public interface IRender : IDisposable {

//==========================================<制御可能イベント>
		#region events(IRender)

		event RenderEventHandler Erased;
		
		event RenderEventHandler Redraw;

		#endregion
		
//==========================================</制御可能イベント>

//==========================================<体裁メソッド>
		#region methods(IRender)
		
		void Render(Graphics g, RectangleF argBounds);

		void RenderAll(Graphics g);

		void RenderAll(Graphics g, DrawDevice device);
		
		void AssignRenderingStack(RenderingStack stack);
		
		void RemoveRenderingStack();
		
		/// <summary>
		/// Points arrive as PointF next to the raw MouseEventArgs; cancel is passed by reference,
		/// so a value the callee sets reaches the caller.
		/// </summary>
		void HandleMouseMoving(PointF argPoint, MouseEventArgs e, ref bool cancel);

		void HandleMouseDown(PointF argPoint, MouseEventArgs e, ref bool cancel);

		void HandleMouseUp(PointF argPoint, MouseEventArgs e, ref bool cancel);

		bool IntersectsWith(RectangleF argRect);

		/// <summary>
		/// バッファを描き直します。
		/// </summary>
		void Update();


		/// <summary>
		/// SetBounds メソッドを呼びます。
		/// 位置や大きさの調整を行います。
		/// </summary>
		void FixUp();
		
		#endregion
		
//==========================================</体裁メソッド>
    }
}
