/*
 * Holds a text value for a field, reading and writing it through the owner's methods on every
 * access; the optional enumerate method supplies the choices.
 */
using System;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>A text value, read and written through the owner's methods.</summary>
	public class StringProxy : ProxyBase
	{
		public delegate void SetValueMethod(string value);
		public delegate string GetValueMethod();
		/// <summary>The texts to choose from.</summary>
		public delegate string[] EnumeratingMethod();

		private readonly SetValueMethod setValue;
		private readonly GetValueMethod getValue;
		private readonly EnumeratingMethod enumerate;

		/// <param name="enumerate">The candidates; null: any text.</param>
		public StringProxy(SetValueMethod setValue, GetValueMethod getValue,
			SetScriptMethod setScript, GetScriptMethod getScript, EnumeratingMethod enumerate)
			: base(setScript, getScript)
		{
			if (setValue == null) throw new ArgumentNullException("setValue");
			if (getValue == null) throw new ArgumentNullException("getValue");
			this.setValue = setValue;
			this.getValue = getValue;
			this.enumerate = enumerate;
		}

		public override string[] EnumerateTexts()
		{
			return this.enumerate != null ? this.enumerate() : null;
		}

		/// <summary>
		/// The default IsValueText accepts every text, so each write reaches SetValueText even when
		/// a script setter is given.
		/// </summary>
		protected override string ValueText
		{
			get { return this.getValue() ?? string.Empty; }
		}

		protected override void SetValueText(string text)
		{
			// ProxyBase has already turned null into empty text; to refuse the text, the owner's
			// set method throws.
			this.setValue(text);
		}
	}
}
