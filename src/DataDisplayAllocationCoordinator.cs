/*
 * Keeps the suite's DynamicAllocation flag, a view's Multiple value and an optional indicator's
 * Applied value in step. The suite is the source: the constructor and Update copy it into the
 * view, while a change made in the view is written back to the suite and the indicator.
 */
using System;

using Agilent.BELDEREX.GuiModels.Applications;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Agilent.BELDEREX.Analysis.Operation.DataDisplayAllocationCoordinator の概要の説明です。
	/// </summary>
	public class DataDisplayAllocationCoordinator : SingleAutoRefHolder
	{
		private IAnalysisSuiteControl	abs		= null;
		private IDataDisplayAllocationUI	gui		= null;
		private IMultiDisplayIndicator				indicator = null;

		public DataDisplayAllocationCoordinator( IAnalysisSuiteControl abs, IDataDisplayAllocationUI gui ) : base(abs)
		{
			Throw.ForNullArgs( abs, gui );
			this.abs	= abs;
			this.gui	= gui;

			this.gui.Multiple				= abs.DynamicAllocation;
			this.gui.MultipleChanged		+= new EventHandler(gui_MultipleChanged);
		}

		public bool		Multiple {
			get {
				return this.abs.DynamicAllocation;
			}
			set {
				this.abs.DynamicAllocation		= value;
				this.Update();
			}
		}

		public void	SetIndicator( IMultiDisplayIndicator indicator ) {
			this.indicator	= indicator;

			if( this.indicator != null ) {
				this.indicator.Applied				= this.abs.DynamicAllocation;
			}
		}
		public void	Update() {
			// Detached while writing to the view, since the change event would otherwise run
			// gui_MultipleChanged and write the value back into abs; removing a new delegate works
			// because delegates with the same target and method compare equal.
			this.gui.MultipleChanged		-= new EventHandler(gui_MultipleChanged);
			this.gui.Multiple				= this.abs.DynamicAllocation;
			this.gui.MultipleChanged		+= new EventHandler(gui_MultipleChanged);

			if( this.indicator != null ) {
				this.indicator.Applied			= this.abs.DynamicAllocation;
			}
		}
		private void gui_MultipleChanged(object sender, EventArgs args)
		{
			this.abs.DynamicAllocation		= this.gui.Multiple;

			if( this.indicator != null ) {
				this.indicator.Applied			= this.gui.Multiple;
			}
		}
	}
}
