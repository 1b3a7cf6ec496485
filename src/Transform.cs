/*
 * Wraps a GDI+ Matrix that maps world coordinates to device coordinates for drawing, and takes a
 * Mutex around every use of that matrix. Scale and Translate compose onto the current matrix,
 * while the ScaleX, ScaleY, OffsetX and OffsetY setters replace a single term. The property
 * getters return cached fields holding the last values passed in, read without the lock and not
 * taken from the matrix. Point, rectangle, path and region methods apply the matrix, and the
 * Invert methods use an inverted clone, leaving the stored matrix unchanged. Dispose releases the
 * matrix and closes the mutex.
 */
using System;
using System.Drawing.Drawing2D;
using System.Threading;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class Transform : IDisposable
	{
		private Matrix	matrix;
		private Mutex	mutex;

		private float	scaleX;
		private float	scaleY;
		private float	offsetX;	
		private float	offsetY;

		public Transform()
		{
			this.matrix = new Matrix();
			// A new Matrix is the identity, so the cached fields start at scale 1 and offset 0.
			this.scaleX = matrix.Elements[0];
			this.scaleY = matrix.Elements[3];
			this.offsetX = matrix.OffsetX;
			this.offsetY = matrix.OffsetY;
			this.mutex	= new Mutex();
		}

		public void Dispose()
		{
			if (this.matrix != null) { this.matrix.Dispose(); }
			this.mutex.Close();
		}

		public void Reset()
		{
			this.mutex.WaitOne();
			try
			{
				// The matrix goes back to identity, but the cached scale and offset fields keep
				// their old values.
				this.matrix.Reset();
			}
			finally
			{
				this.mutex.ReleaseMutex();
			}
		}

		public void Scale(float argScaleX, float argScaleY)
		{
			this.mutex.WaitOne();
			try
			{
				this.scaleX = argScaleX;
				this.scaleY = argScaleY;
				// Matrix.Scale multiplies onto the current matrix, so Scale(2, 2) called twice
				// gives a matrix factor of 4 while ScaleX reports 2.
				this.matrix.Scale(this.scaleX, this.scaleY);
			}
			finally
			{
				this.mutex.ReleaseMutex();
			}
		}

		public float ScaleX
		{
			get
			{
				return this.scaleX;
			}

			set
			{
				this.mutex.WaitOne();
				try
				{
					this.scaleX = value;
					// Replaces the X scale term of the matrix and leaves the other terms as they
					// are.
					float[] e = this.matrix.Elements;
					Matrix old = this.matrix;
					// Elements returns the six values m11, m12, m21, m22, dx, dy; a new matrix is
					// built with m11 replaced, then the old one is disposed after the swap.
					this.matrix = new Matrix(this.scaleX, e[1], e[2], e[3], e[4], e[5]);
					old.Dispose();
				}
				finally
				{
					this.mutex.ReleaseMutex();
				}
			}
		}

		public float ScaleY
		{
			get
			{
				return this.scaleY;
			}

			set
			{
				this.mutex.WaitOne();
				try
				{
					this.scaleY = value;
					float[] e = this.matrix.Elements;
					Matrix old = this.matrix;
					// Index 3 is m22, the Y scale term.
					this.matrix = new Matrix(e[0], e[1], e[2], this.scaleY, e[4], e[5]);
					old.Dispose();
				}
				finally
				{
					this.mutex.ReleaseMutex();
				}
			}
		}

		public void Translate(float offsetX, float offsetY,
							  MatrixOrder order)
		{
			this.mutex.WaitOne();
			try
			{
				this.offsetX = offsetX;
				this.offsetY = offsetY;
				// The arguments are cached as given, while the matrix offset becomes the composed
				// result, which depends on order and on any existing scale.
				this.matrix.Translate(offsetX, offsetY, order);
			}
			finally
			{
				this.mutex.ReleaseMutex();
			}
		}

		public float OffsetX
		{
			get
			{
				return this.offsetX;
			}

			set
			{
				this.mutex.WaitOne();
				try
				{
					this.offsetX = value;
					// Translates by the difference from the current matrix offset, so the offset
					// becomes the new value.
					this.matrix.Translate(value - this.matrix.OffsetX, 0f, MatrixOrder.Append);
				}
				finally
				{
					this.mutex.ReleaseMutex();
				}
			}
		}

		public float OffsetY
		{
			get
			{
				return this.offsetY;
			}

			set
			{
				this.mutex.WaitOne();
				try
				{
					this.offsetY = value;
					// Example: matrix OffsetY 10 and value 25 append a translation of 15, so the
					// matrix OffsetY becomes 25; appending keeps the current scale from
					// multiplying the step.
					this.matrix.Translate(0f, value - this.matrix.OffsetY, MatrixOrder.Append);
				}
				finally
				{
					this.mutex.ReleaseMutex();
				}
			}
		}

		public void ApplyToGraphicsPath(GraphicsPath path)
		{
			// A null path is ignored here, whereas ApplyToRegion throws on null.
			if (path == null) { return; }
			this.mutex.WaitOne();
			try
			{
				path.Transform(this.matrix);
			}
			finally
			{
				this.mutex.ReleaseMutex();
			}
		}

		internal void ApplyToRegion(System.Drawing.Region region)
		{
			if (region == null) { throw new ArgumentNullException(); }
			this.mutex.WaitOne();
			try
			{
				region.Transform(this.matrix);
			}
			finally
			{
				this.mutex.ReleaseMutex();
			}
		}

		public System.Drawing.PointF TransformPoint(System.Drawing.PointF point)
		{
			System.Drawing.PointF[] points = new System.Drawing.PointF[] { point };
			// ApplyToPoints takes the lock, so it is not taken again here.
			this.ApplyToPoints(points);
			return (points[0]);
		}

		/// <summary>
		/// Transform a <see cref="System.Drawing.RectangleF"/>.
		/// </summary>
		/// <param name="rect">
		/// Representing rectangle to be transformed.
		/// </param>
		/// <returns>
		/// transformed rectangle.
		/// </returns>
		public System.Drawing.RectangleF
			TransformRectangle(System.Drawing.RectangleF rect)
		{
			System.Drawing.PointF[] points = new System.Drawing.PointF[]
				{
					new System.Drawing.PointF(rect.Left, rect.Top),
					new System.Drawing.PointF(rect.Right, rect.Bottom),
				};
			this.mutex.WaitOne();
			try
			{
				this.matrix.TransformPoints(points);
			}
			finally
			{
				this.mutex.ReleaseMutex();
			}
			// Only two opposite corners are mapped, and Min and Abs rebuild a rectangle from them
			// even when an axis is flipped; for example (0,0,10,5) under scale (2,-3) maps to
			// (0,0) and (20,-15), giving (0,-15,20,15).
			return new System.Drawing.RectangleF(
				Math.Min(points[0].X, points[1].X),
				Math.Min(points[0].Y, points[1].Y),
				Math.Abs(points[0].X - points[1].X),
				Math.Abs(points[0].Y - points[1].Y));
		}

		public void ApplyToPoints(ref System.Drawing.PointF point)
		{
			System.Drawing.PointF[] points = new System.Drawing.PointF[] { point };
			this.ApplyToPoints(points);
			point = points[0];
		}

		public void ApplyToPoints(System.Drawing.PointF[] points)
		{
			if (points == null || points.Length == 0) { return; }
			this.mutex.WaitOne();
			try
			{
				this.matrix.TransformPoints(points);
			}
			finally
			{
				this.mutex.ReleaseMutex();
			}
		}

		public void InvertPoints(System.Drawing.PointF[] points)
		{
            if (points == null || points.Length == 0) { return; }
			this.mutex.WaitOne();
			try
			{
				// A clone is inverted so the stored forward matrix is left unchanged.
				Matrix inverted = this.matrix.Clone();
				inverted.Invert();
				inverted.TransformPoints(points);
				inverted.Dispose();
			}
			finally
			{
				this.mutex.ReleaseMutex();
			}
		}

		public System.Drawing.RectangleF InvertRectangle(System.Drawing.RectangleF rect)
		{
			this.mutex.WaitOne();
			try
			{
				// The using block disposes the clone before the finally block releases the mutex.
				using (Matrix mat = this.matrix.Clone())
				{
					mat.Invert();
					System.Drawing.PointF[] points = new System.Drawing.PointF[]
					{
						new System.Drawing.PointF(rect.Left, rect.Top),
						new System.Drawing.PointF(rect.Right, rect.Bottom),
					};
					mat.TransformPoints(points);
					return new System.Drawing.RectangleF(
						Math.Min(points[0].X, points[1].X),	Math.Min(points[0].Y, points[1].Y),
						Math.Abs(points[0].X - points[1].X), Math.Abs(points[0].Y - points[1].Y));
				}
			}
			finally
			{
				this.mutex.ReleaseMutex();
			}
		}

		public System.Drawing.RectangleF
			GetBounds(GraphicsPath path)
		{
			// A null pen selects the overload that bounds the path without any stroke width.
			return this.GetBounds(path, null);
		}

		public System.Drawing.RectangleF
			GetBounds(GraphicsPath path, System.Drawing.Pen pen)
		{
			if (path == null)
			{
				return System.Drawing.RectangleF.Empty;
			}
			this.mutex.WaitOne();
			try
			{
				if (pen != null)
				{
					// With a pen, the bounds also include the width of the stroke.
					return path.GetBounds(this.matrix, pen);
				}
				return path.GetBounds(this.matrix);
			}
			finally
			{
				this.mutex.ReleaseMutex();
			}
		}
	} // class declaration
} // namespace declaration
