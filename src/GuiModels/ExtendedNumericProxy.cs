using System;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>A numeric value that the field also steps up and down (arrow keys, mouse wheel).</summary>
	public class ExtendedNumericProxy : NumericProxy
	{
		/// <summary>Raises the value by <paramref name="steps"/> steps, writes it and returns it.</summary>
		public delegate IQualifiedDouble IncrementMethod(uint steps);
		/// <summary>Lowers the value by <paramref name="steps"/> steps, writes it and returns it.</summary>
		public delegate IQualifiedDouble DecrementMethod(uint steps);

		private readonly IncrementMethod increment;
		private readonly DecrementMethod decrement;

		public ExtendedNumericProxy(SetValueMethod setValue, GetValueMethod getValue,
			IncrementMethod increment, DecrementMethod decrement,
			SetScriptMethod setScript, GetScriptMethod getScript,
			EnumeratingMethod enumerate, GettingUnitMethod gettingUnit)
			: base(setValue, getValue, setScript, getScript, enumerate, gettingUnit)
		{
			if (increment == null) throw new ArgumentNullException("increment");
			if (decrement == null) throw new ArgumentNullException("decrement");
			this.increment = increment;
			this.decrement = decrement;
		}

		public void Increment(uint steps)
		{
			this.increment(steps);
			this.AssertValueChange();
		}

		public void Decrement(uint steps)
		{
			this.decrement(steps);
			this.AssertValueChange();
		}
	}
}
