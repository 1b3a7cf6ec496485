using System;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// What the proxies share: the ValueChanged event, and the script. A script is an expression
	/// text that gives the value instead of a plain value; while the owner has one, the proxy
	/// shows it, and a text that is not a value of the proxy's kind is written as the script.
	/// </summary>
	public abstract class ProxyBase : IStringProxy, IStringProxyManip
	{
		/// <summary>Writes the script that gives the value.</summary>
		public delegate void SetScriptMethod(string script);
		/// <summary>The script that gives the value, or null when a plain value is set.</summary>
		public delegate string GetScriptMethod();

		private readonly SetScriptMethod setScript;
		private readonly GetScriptMethod getScript;

		protected ProxyBase(SetScriptMethod setScript, GetScriptMethod getScript)
		{
			this.setScript = setScript;
			this.getScript = getScript;
		}

		public event EventHandler ValueChanged;

		public string Text
		{
			get
			{
				string script = this.getScript != null ? this.getScript() : null;
				return script ?? this.ValueText;
			}
			set
			{
				string text = value ?? string.Empty;
				if (this.setScript != null && !this.IsValueText(text))
				{
					this.setScript(text);
				}
				else
				{
					this.SetValueText(text);
				}
				this.AssertValueChange();
			}
		}

		public abstract string[] EnumerateTexts();

		public void AssertValueChange()
		{
			EventHandler handler = this.ValueChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>The plain value as text.</summary>
		protected abstract string ValueText { get; }

		/// <summary>Whether <paramref name="text"/> is a plain value rather than a script.</summary>
		protected virtual bool IsValueText(string text)
		{
			return true;
		}

		/// <summary>Parses <paramref name="text"/> and writes the value; throws when it is not a value.</summary>
		protected abstract void SetValueText(string text);
	}
}
