using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	/// <summary>
	/// Answers the modal dialogs a command opens, in order: each step waits for a shown form of
	/// its kind and acts on it once the message that showed the form has been handled. A step
	/// that finds no form within a minute closes the open dialogs, so that the command returns
	/// and the test fails instead of hanging. A failure in a step closes that form and is thrown
	/// by AssertDone.
	/// </summary>
	internal sealed class DialogScript : IDisposable
	{
		private readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> steps = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
		private readonly HashSet<Form> answered = new HashSet<Form>();
		private readonly Timer timer = new Timer();
		private readonly Stopwatch watch = Stopwatch.StartNew();
		private Exception failure;

		public DialogScript()
		{
			this.timer.Interval = 200;
			this.timer.Tick += this.Timer_Tick;
			this.timer.Start();
		}

		/// <summary>Acts on the next dialog of type T.</summary>
		public DialogScript Then<T>(Action<T> action) where T : Form
		{
			return Then(delegate(Form form) { return form is T; }, delegate(Form form) { action((T)form); });
		}

		/// <summary>Acts on the next dialog the match accepts.</summary>
		public DialogScript Then(Func<Form, bool> match, Action<Form> action)
		{
			this.steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(match, action));
			return this;
		}

		/// <summary>Presses the button of the next message box, keeping its text in told.</summary>
		public DialogScript Answer(string button, List<string> told = null)
		{
			return Then(
				delegate(Form form) { return form.GetType().Name == "MessageBoxForm"; },
				delegate(Form form)
				{
					if (told != null) told.Add(ProgramFixture.Field<string>(form, "msgbox_text"));
					form.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
				});
		}

		public void AssertDone()
		{
			if (this.failure != null) throw new InvalidOperationException("A dialog step failed", this.failure);
			Assert.True(this.steps.Count == 0, this.steps.Count + " dialog step(s) found no dialog");
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			if (this.steps.Count == 0) return;
			KeyValuePair<Func<Form, bool>, Action<Form>> step = this.steps.Peek();
			// A form is answered once; only the preview window, which stays open while its own
			// dialogs come and go, is answered again.
			Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.IsHandleCreated && step.Key(f)
				&& (!this.answered.Contains(f) || f is DataDisplayPreviewForm));
			if (form == null)
			{
				if (this.watch.ElapsedMilliseconds > 60000)
				{
					this.timer.Stop();
					foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal).Reverse().ToArray()) open.Close();
				}
				return;
			}
			// Taken off first, and run after the tick: the step may open the next dialog, whose
			// step then runs on a later tick while it waits.
			this.steps.Dequeue();
			this.answered.Add(form);
			this.watch.Restart();
			form.BeginInvoke((MethodInvoker)delegate
			{
				try { step.Value(form); }
				catch (Exception exception) { this.failure = this.failure ?? exception; form.Close(); }
			});
		}

		public void Dispose()
		{
			this.timer.Stop();
			this.timer.Dispose();
		}
	}
}
