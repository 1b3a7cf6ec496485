using System;

namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>The graph pane: whether there is a graph, its X axis, and the list of its Y axes.</summary>
	public interface IXYGraphParamsEditCoordinatorUI : IParamCollectionEditCoordinatorUI
	{
		/// <summary>Whether the graph is shown; the axes are edited only then.</summary>
		bool ParamEnabled { get; set; }
		/// <summary>Raised when the user switches the graph on or off.</summary>
		event EventHandler ParamEnabled_Changed;
		XYGraphParamEditor XAxis_Editor { get; }
		ParamEditorCollection<XYGraphParamEditor, IGraphAxisParamProxy> YAxis_Editors { get; }
	}
}
