using System.Linq;
using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	public class StartTests
	{
		/// <summary>
		/// The start's joining of pool, display, suite and stream: every row the instrument
		/// measures reaches the list and the graph, and the axes are fitted to the data.
		/// </summary>
		[Fact]
		public void MeasuredRowsReachTheViews()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				Assert.True(program.Form.Visible);
				Assert.Equal(10, ProgramFixture.Field<System.Windows.Forms.ListView>(program.Form.Coordinator.UI.ListUI.Display, "listView").Items.Count);
				GraphPlot plot = ProgramFixture.Field<System.Collections.IEnumerable>(program.Graph, "dataViews").Cast<GraphPlot>().Single();
				Assert.Equal(10, ProgramFixture.Field<System.Collections.ArrayList>(plot, "cachedData").Count);
				Assert.InRange(program.Measurement.Suite.Setup.Vector.Graph.YAxes[0].Range.MaxValue.Value, 16, 20);
			}
		}
	}
}
