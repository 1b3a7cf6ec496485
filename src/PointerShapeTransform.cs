/*
 * Maps each of the ten pointer shapes to a value given in the constructor, in a fixed parameter
 * order. DrawPredicate stores drawing delegates in that map and calls the one for the requested
 * shape. Disposing empties the map, after which every lookup throws ArgumentException.
 */
using System;
using System.Drawing;
using System.Collections;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class PointerShapeTransform {
		public PointerShapeTransform() {}

		public abstract class Predicate : IDisposable {
			private Hashtable table;

			protected Predicate (object circle, object filledCircle,
						object upTriangle, object filledUpTriangle, object downTriangle, object filledDownTriangle,
						object square, object filledSquare, object diamond, object filledDiamond) {
				// Hashtable.Add throws if the same shape key were added twice, so the ten shapes
				// must be distinct.
				this.table = new Hashtable();
				this.table.Add (PointerShape.Circle, circle);
				this.table.Add (PointerShape.FilledCircle, filledCircle);
				this.table.Add (PointerShape.UpTriangle, upTriangle);
				this.table.Add (PointerShape.FilledUpTriangle, filledUpTriangle);
				this.table.Add (PointerShape.DownTriangle, downTriangle);
				this.table.Add (PointerShape.FilledDownTriangle, filledDownTriangle);
				this.table.Add (PointerShape.Square, square);
				this.table.Add (PointerShape.FilledSquare, filledSquare);
				this.table.Add (PointerShape.Diamond, diamond);
				this.table.Add (PointerShape.FilledDiamond, filledDiamond);
			}

			~Predicate() {
				Dispose (false);
			}

			protected virtual void Dispose (bool disposing) {
				if (disposing) {
					this.table.Clear();
				}
			}

			public void Dispose() {
				Dispose (true);
				GC.SuppressFinalize (this);
			}

			protected object GetPredicate(PointerShape shape) {
				if (this.table.ContainsKey (shape) == false)
					throw new ArgumentException();
				return this.table[shape];
			}
		}

		public class DrawPredicate : Predicate {
			public DrawPredicate(Method circle, Method filledCircle,
						Method upTriangle, Method filledUpTriangle, Method downTriangle, Method filledDownTriangle,
						Method square, Method filledSquare, Method diamond, Method filledDiamond) :
						base (circle, filledCircle, upTriangle, filledUpTriangle, downTriangle, filledDownTriangle, square, filledSquare, diamond, filledDiamond) {}

			public delegate void Method (Graphics g, Pen pen, Brush brush, RectangleF rect);
			/// <summary>
			/// Looks up the delegate registered for the shape and calls it with the graphics, pen,
			/// brush and box.
			/// </summary>
			public void Predicate (PointerShape shape, Graphics g, Pen pen, Brush brush, RectangleF rect) {
				Throw.ForNull (shape);
				((Method) GetPredicate (shape)) (g, pen, brush, rect);
			}
		}
	}
}
