using System;
using System.Windows.Forms;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// The front-panel rotary knob, as the control that receives it sees it: a press raises
	/// Clicked, a turn raises SteppedLeft or SteppedRight with the number of detents, on the
	/// receiver's thread. The On* events are raised just before the others, for the wrappers that
	/// pass the knob on. Nothing is raised while the receiver has no window, or while its window is
	/// not the active one: the knob, like a key, acts on the window that has the focus.
	/// </summary>
	public class RotaryKnob : IDisposable
	{
		public delegate void StepEventHandler(object sender, StepEventArgs e);

		/// <summary>The turn of the knob.</summary>
		public class StepEventArgs : EventArgs
		{
			private readonly float step;

			public StepEventArgs(float step)
			{
				this.step = step;
			}

			/// <summary>The number of detents turned (positive).</summary>
			public float Step
			{
				get { return this.step; }
			}
		}

		private readonly Control receiver;
		private bool disposed;
		private bool active;

		public RotaryKnob(Control receiver)
		{
			if (receiver == null)
			{
				throw new ArgumentNullException("receiver");
			}
			this.receiver = receiver;
			Form window = receiver.FindForm();
			window.Activated += delegate { this.active = true; };
			window.Deactivate += delegate { this.active = false; };
			FrontPanelKnob.Pressed += this.Knob_Pressed;
			FrontPanelKnob.Turned += this.Knob_Turned;
		}

		public event EventHandler OnClicked;
		public event StepEventHandler OnSteppedLeft;
		public event StepEventHandler OnSteppedRight;
		public event EventHandler Clicked;
		public event StepEventHandler SteppedLeft;
		public event StepEventHandler SteppedRight;

		public void Dispose()
		{
			if (!this.disposed)
			{
				this.disposed = true;
				FrontPanelKnob.Pressed -= this.Knob_Pressed;
				FrontPanelKnob.Turned -= this.Knob_Turned;
			}
		}

		private void Knob_Pressed(object sender, EventArgs e)
		{
			this.Post(delegate
			{
				Raise(this.OnClicked, this);
				Raise(this.Clicked, this);
			});
		}

		private void Knob_Turned(int detents)
		{
			if (detents == 0)
			{
				return;
			}
			StepEventArgs args = new StepEventArgs(Math.Abs(detents));
			this.Post(delegate
			{
				if (detents < 0)
				{
					Raise(this.OnSteppedLeft, this, args);
					Raise(this.SteppedLeft, this, args);
				}
				else
				{
					Raise(this.OnSteppedRight, this, args);
					Raise(this.SteppedRight, this, args);
				}
			});
		}

		/// <summary>Runs <paramref name="raise"/> on the receiver's thread, unless the knob or the receiver is gone or its window is not active.</summary>
		private void Post(MethodInvoker raise)
		{
			if (this.disposed || this.receiver.IsDisposed || !this.receiver.IsHandleCreated)
			{
				return;
			}
			this.receiver.BeginInvoke((MethodInvoker)delegate
			{
				if (!this.disposed && !this.receiver.IsDisposed && this.active)
				{
					raise();
				}
			});
		}

		private static void Raise(EventHandler handler, object sender)
		{
			if (handler != null)
			{
				handler(sender, EventArgs.Empty);
			}
		}

		private static void Raise(StepEventHandler handler, object sender, StepEventArgs e)
		{
			if (handler != null)
			{
				handler(sender, e);
			}
		}
	}
}
