/*
 * Adapts an IAutoAnalysisPointByXY setup's X and Y strings into IStringProxy objects. Each proxy
 * is built on first access from protected get and set methods that read and write the setup
 * directly.
 */
using System;

using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// for AutoAnalysisPointByXY
	/// </summary>
	internal class AutoAnalysisPointByXYProxy : SingleAutoRefHolder
	{
		IAutoAnalysisPointByXY setup;
		StringProxy xProxy;
		StringProxy yProxy;

		internal AutoAnalysisPointByXYProxy(IAutoAnalysisPointByXY argSetup)
			: base(argSetup)
		{
			if (argSetup == null)
				throw new ArgumentNullException();
			this.setup = argSetup;

			// The proxies stay null until their property is first read.
			this.xProxy = this.yProxy = null;
		}

		protected string GetX()
		{
			return this.setup.X;
		}
		protected void SetX(string value)
		{
			// A null value is stored as String.Empty, so the setup never receives null through
			// this path.
			this.setup.X = (value != null) ? value : String.Empty;
		}
		internal IStringProxy XProxy
		{
			get
			{
				// The first read creates the StringProxy, and later reads return the same
				// instance.
				if (this.xProxy == null)
					this.xProxy
						= new StringProxy(new StringProxy.SetValueMethod(SetX),
										  new StringProxy.GetValueMethod(GetX),
												null, null, null);
				return this.xProxy;
			}
		}

		protected string GetY()
		{
			return this.setup.Y;
		}
		protected void SetY(string value)
		{
			this.setup.Y = (value != null) ? value : String.Empty;
		}
		internal IStringProxy YProxy
		{
			get
			{
				if (this.yProxy == null)
					this.yProxy = new StringProxy(new StringProxy.SetValueMethod(SetY),
												  new StringProxy.GetValueMethod(GetY),
													null, null, null);
				return this.yProxy;
			}
		}
	}
}
