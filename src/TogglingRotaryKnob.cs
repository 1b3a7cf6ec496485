/*
 * Wraps a RotaryKnob attached to a control and forwards its click and left and right step events
 * only while Enabled is true; events that arrive while it is false are dropped. The wrapper starts
 * disabled, so a caller must set Enabled before any event is forwarded. Forwarded events carry the
 * wrapper, not the knob, as sender. Each private event is seeded with a no-op handler so raising
 * it never meets a null delegate.
 */
using System;
using System.Windows.Forms;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Composition;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class TogglingRotaryKnob
	{
		private RotaryKnob knob;
		private bool enabled;

		public TogglingRotaryKnob(Control receiver)
		{
			this.knob = new RotaryKnob(receiver);
			this.knob.OnClicked += 
				new EventHandler(this.Knob_OnClicked);
			this.knob.OnSteppedLeft +=
				new RotaryKnob.StepEventHandler(Knob_OnSteppedLeft);
			this.knob.OnSteppedRight +=
				new RotaryKnob.StepEventHandler(Knob_OnSteppedRight);

			this.clicked += new EventHandler(this.Fallback);
			this.steppedLeft += new RotaryKnob.StepEventHandler(this.Fallback);
			this.steppedRight += new RotaryKnob.StepEventHandler(this.Fallback);

			// The constructor leaves forwarding off; nothing reaches subscribers until Enabled is
			// set to true.
			this.enabled = false;
		}

		public void Dispose()
		{
			// Disabling comes before disposing the knob, so any knob event raised from then on is
			// not forwarded.
			this.enabled = false;
			this.knob.Dispose();
		}

		public bool Enabled
		{
			get { return this.enabled; }
			set { this.enabled = value; }
		}

		private event EventHandler clicked;
		public event EventHandler Clicked
		{
			add { this.clicked += value; }
			remove { this.clicked -= value; }
		}

		private event RotaryKnob.StepEventHandler steppedLeft;
		public event RotaryKnob.StepEventHandler SteppedLeft
		{
			add { this.steppedLeft += value; }
			remove { this.steppedLeft -= value; }
		}

		private event RotaryKnob.StepEventHandler steppedRight;
		public event RotaryKnob.StepEventHandler SteppedRight
		{
			add { this.steppedRight += value; }
			remove { this.steppedRight -= value; }
		}

		private void Fallback(object sender, EventArgs e) {}
		private void Fallback(object sender, RotaryKnob.StepEventArgs e) {}

		private void Knob_OnClicked(object sender, EventArgs e)
		{
			if (this.enabled)
			{
				// The sender is replaced with this wrapper; the event arguments are passed through
				// unchanged.
				this.clicked(this, e);
			}
		}

		private void Knob_OnSteppedLeft(object sender, RotaryKnob.StepEventArgs e)
		{
			if (this.enabled)
			{
				this.steppedLeft(this, e);
			}
		}

		private void Knob_OnSteppedRight(object sender, RotaryKnob.StepEventArgs e)
		{
			if (this.enabled)
			{
				this.steppedRight(this, e);
			}
		}
	}
}
