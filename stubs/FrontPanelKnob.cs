// Stand-in for the front-panel rotary knob hardware: the instrument's knob is outside this
// program, so a test or a tool presses and turns it here, and RotaryKnob hears it as it would
// hear the hardware.
using System;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>The front-panel rotary knob: pressed, or turned by a number of detents.</summary>
	public static class FrontPanelKnob
	{
		/// <summary>Raised on the caller's thread when the knob is pressed.</summary>
		public static event EventHandler Pressed;

		/// <summary>Raised on the caller's thread when the knob is turned: detents, negative to the left.</summary>
		public static event Action<int> Turned;

		public static void Press()
		{
			EventHandler handler = Pressed;
			if (handler != null)
			{
				handler(null, EventArgs.Empty);
			}
		}

		/// <summary>Turns the knob by <paramref name="detents"/>: positive to the right, negative to the left.</summary>
		public static void Turn(int detents)
		{
			Action<int> handler = Turned;
			if (handler != null)
			{
				handler(detents);
			}
		}
	}
}
