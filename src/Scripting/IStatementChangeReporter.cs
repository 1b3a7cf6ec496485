using System;

namespace Agilent.BELDEREX.Scripting.Operation
{
	/// <summary>
	/// Implemented by the editor of a statement of a test sequence: raises StatementChanged when the
	/// user changes the statement.
	/// </summary>
	public interface IStatementChangeReporter
	{
		event EventHandler StatementChanged;
	}
}
