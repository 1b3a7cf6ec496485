using System;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// The coordinator of a field: shows the proxy's value in the field, writes back what the user
	/// typed or chose, and when the proxy refuses it tells the user through the messenger and
	/// shows the value as it is again.
	/// </summary>
	internal sealed class TextFieldCoordinator : ITextFieldCoordinator
	{
		private readonly ITextFieldView view;
		private readonly Type proxyKind;
		private IStringProxy proxy;
		private IItemizer itemizer;
		private IMessenger messenger;
		private string shownText;
		private string[] shownCandidates;
		private bool committing;

		/// <param name="proxyKind">The kind of proxy (an interface) the field edits.</param>
		/// <param name="owner">The field, which owns the message boxes of the default messenger.</param>
		public TextFieldCoordinator(ITextFieldView view, Type proxyKind, System.Windows.Forms.Control owner)
		{
			this.view = view;
			this.proxyKind = proxyKind;
			this.itemizer = new ItemizerBase();
			this.messenger = new DefaultMessenger(owner, true);
			this.shownText = string.Empty;
		}

		public event EventHandler ValueChanged;

		public IStringProxy Proxy
		{
			get { return this.proxy; }
			set
			{
				if (value != null && !this.proxyKind.IsInstanceOfType(value))
				{
					throw new ArgumentException(string.Format("The field edits a {0}, not a {1}.",
						this.proxyKind.Name, value.GetType().Name), "value");
				}
				if (this.proxy != null)
				{
					this.proxy.ValueChanged -= this.Proxy_ValueChanged;
				}
				this.proxy = value;
				if (this.proxy != null)
				{
					this.proxy.ValueChanged += this.Proxy_ValueChanged;
				}
				this.Refresh();
			}
		}

		public IItemizer Itemizer
		{
			get { return this.itemizer; }
			set
			{
				this.itemizer = value ?? new ItemizerBase();
				if (this.proxy != null)
				{
					this.Refresh();
				}
			}
		}

		public IMessenger Messenger
		{
			get { return this.messenger; }
			set { this.messenger = value ?? new DefaultMessenger(); }
		}

		/// <summary>The text the field shows of the value (not itemized).</summary>
		public string ShownText
		{
			get { return this.shownText; }
		}

		/// <summary>The shown text as the user sees it in a list of choices.</summary>
		public string Itemize(string text)
		{
			return this.itemizer.Itemize(text);
		}

		/// <summary>
		/// Writes <paramref name="text"/>, typed by the user, unless it is the shown value. An
		/// itemized choice stands for its choice. With <paramref name="selectionOnly"/>, a text
		/// that is not a choice is refused.
		/// </summary>
		public void Commit(string text, bool selectionOnly)
		{
			if (this.proxy == null || this.committing)
			{
				return;
			}
			text = text ?? string.Empty;
			if (text == this.shownText || (this.shownCandidates != null && text == this.Itemize(this.shownText)))
			{
				return;
			}
			int index = this.IndexOfChoice(text);
			if (index >= 0)
			{
				text = this.shownCandidates[index];
			}
			else if (selectionOnly && this.shownCandidates != null)
			{
				this.Refuse(new NotCandidateInputException(text));
				return;
			}
			this.Write(text);
		}

		/// <summary>Writes the choice at <paramref name="index"/> of the shown choices.</summary>
		public void Choose(int index)
		{
			if (this.proxy == null || this.committing || this.shownCandidates == null
				|| index < 0 || index >= this.shownCandidates.Length)
			{
				return;
			}
			if (this.shownCandidates[index] != this.shownText)
			{
				this.Write(this.shownCandidates[index]);
			}
		}

		/// <summary>Shows the proxy's value again, dropping what the user typed.</summary>
		public void Refresh()
		{
			if (this.proxy == null)
			{
				this.shownText = string.Empty;
				this.shownCandidates = null;
			}
			else
			{
				this.shownText = this.proxy.Text ?? string.Empty;
				this.shownCandidates = this.proxy.EnumerateTexts();
			}
			this.view.ShowValue(this.shownText, this.shownCandidates);
		}

		private int IndexOfChoice(string text)
		{
			if (this.shownCandidates != null)
			{
				for (int i = 0; i < this.shownCandidates.Length; i++)
				{
					if (this.shownCandidates[i] == text || this.Itemize(this.shownCandidates[i]) == text)
					{
						return i;
					}
				}
			}
			return -1;
		}

		private void Write(string text)
		{
			this.Run(delegate { this.proxy.Text = text; });
		}

		/// <summary>
		/// Runs <paramref name="write"/>, which writes the value through the proxy; when it throws,
		/// the field shows the value as it is and the messenger tells the user why.
		/// </summary>
		public void Run(Action write)
		{
			if (this.committing)
			{
				return;
			}
			this.committing = true;
			try
			{
				write();
			}
			catch (Exception e)
			{
				this.Refuse(e);
			}
			finally
			{
				this.committing = false;
			}
		}

		/// <summary>
		/// Shows the value as it is and tells the user why <paramref name="e"/> refused the input;
		/// the focus changes of the message box commit nothing meanwhile.
		/// </summary>
		private void Refuse(Exception e)
		{
			bool wasCommitting = this.committing;
			this.committing = true;
			try
			{
				this.Refresh();
				this.messenger.Notify(e);
			}
			finally
			{
				this.committing = wasCommitting;
			}
		}

		private void Proxy_ValueChanged(object sender, EventArgs e)
		{
			this.Refresh();
			EventHandler handler = this.ValueChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
