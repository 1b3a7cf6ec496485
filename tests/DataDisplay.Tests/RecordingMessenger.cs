using System;
using System.Collections.Generic;

using Agilent.BELDEREX.GuiModels;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	/// <summary>The messenger of the tests' program: it keeps what the program tells the user.</summary>
	internal sealed class RecordingMessenger : IMessenger
	{
		public readonly List<Exception> Notified = new List<Exception>();

		public void Notify(Exception exception)
		{
			this.Notified.Add(exception);
		}
	}
}
