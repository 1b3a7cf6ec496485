/*
 * Exposes the titles and dash styles of an IGraphPreviewPreferenceSetup as StringProxy and
 * DescriptorProxy objects whose get and set delegates read and write that setup directly. Each
 * proxy is built on first request and cached, so repeated requests return the same instance.
 * Per-axis helper objects, created in the constructor, each hold the setup and one axis index, so
 * the delegates handed to a y-axis proxy reach only that axis. Setters ignore null, and style
 * setters accept only values found in their descriptor set, storing the set's own entry.
 */
using System;
using System.Windows.Forms;

using Agilent.BELDEREX.Nls;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class PreviewSetupProxy
	{
		private IGraphPreviewPreferenceSetup setup;

		private StringProxy title;
		private StringProxy xAxisTitle;
		private StringProxy[] yAxesTitle;
		private DescriptorProxy[] yPlotStyle;
		private DescriptorProxy line1Style;
		private DescriptorProxy line2Style;

		private LineDashStyles lineDashStyles;

		private YAxisTitleProxyImpl[] yAxesTitleImpl;
		private YPlotDashStyleProxyImpl[] yPlotStyleImpl;

		public PreviewSetupProxy(IGraphPreviewPreferenceSetup setup)
		{
            Throw.ForNull(setup);

			// Both counts are read once here. The cache arrays and helper arrays keep these sizes
			// for the life of the object.
			int n = setup.YAxesTitle.Count;
			int m = setup.YPlotDashStyles.Count;
			title = null;
			xAxisTitle = null;
			yAxesTitle = new StringProxy[n];
			yPlotStyle = new DescriptorProxy[m];
			line1Style = null;
			line2Style = null;

			// A single set serves both Line1Style and Line2Style, as the list of choices and as
			// the filter their setters apply.
			lineDashStyles = new LineDashStyles();

			yAxesTitleImpl = new YAxisTitleProxyImpl[n];
			// Each helper binds one index, so the delegate taken from yAxesTitleImpl[2] always
			// reads and writes YAxesTitle[2].
			for (int i = 0; i < n; i++) yAxesTitleImpl[i] = new YAxisTitleProxyImpl(setup, i);
			yPlotStyleImpl = new YPlotDashStyleProxyImpl[m];
			for (int i = 0; i < m; i++) yPlotStyleImpl[i] = new YPlotDashStyleProxyImpl(setup, i);

			this.setup = setup;
		}

		public StringProxy Title
		{
			get
			{
				// The proxy is built only on first access and then reused, so every caller shares
				// one instance.
				if (title == null)
					title = new StringProxy(
						new StringProxy.SetValueMethod(SetTitle),
						new StringProxy.GetValueMethod(GetTitle),
						null,
						null,
						null
						);
				return title;
			}
		}
		private string GetTitle()
		{
			return setup.Title;
		}
		private void SetTitle(string value)
		{
			// A null value is dropped and the setup keeps its previous title.
			if (value != null) setup.Title = string.Copy(value);
		}

		public StringProxy XAxisTitle
		{
			get
			{
				if (xAxisTitle == null)
					xAxisTitle = new StringProxy(
						new StringProxy.SetValueMethod(SetXAxisTitle),
						new StringProxy.GetValueMethod(GetXAxisTitle),
						null,
						null,
						null
						);
				return xAxisTitle;
			}
		}
		private string GetXAxisTitle()
		{
			return setup.XAxisTitle;
		}
		private void SetXAxisTitle(string value)
		{
			if (value != null) setup.XAxisTitle = string.Copy(value);
		}

		public StringProxy GetYAxisTitle(int yAxisIndex)
		{
			// The index is checked against the setup's current count, not the array length fixed
			// at construction.
			if (yAxisIndex < 0 || yAxisIndex >= setup.YAxesTitle.Count) throw new ArgumentOutOfRangeException();

			if (yAxesTitle[yAxisIndex] == null)
				yAxesTitle[yAxisIndex] = new StringProxy(
					new StringProxy.SetValueMethod(yAxesTitleImpl[yAxisIndex].SetTitle),
					new StringProxy.GetValueMethod(yAxesTitleImpl[yAxisIndex].GetTitle),
					null,
					null,
					null
					);
			return yAxesTitle[yAxisIndex];
		}

		public DescriptorProxy GetYPlotStyle(int yAxisIndex)
		{
			if (yAxisIndex < 0 || yAxisIndex >= setup.YPlotDashStyles.Count) throw new ArgumentOutOfRangeException();

			// Unlike the title proxies, a style proxy also gets an enumerating delegate that
			// returns this axis's own PlotDashStyles set.
			if (yPlotStyle[yAxisIndex] == null)
				yPlotStyle[yAxisIndex] = new DescriptorProxy(
					new DescriptorProxy.SetValueMethod(yPlotStyleImpl[yAxisIndex].SetDashStyle),
					new DescriptorProxy.GetValueMethod(yPlotStyleImpl[yAxisIndex].GetDashStyle),
					null,
					null,
					new DescriptorProxy.EnumeratingMethod(yPlotStyleImpl[yAxisIndex].EnumDashStyles)
					);
			return yPlotStyle[yAxisIndex];
		}

		private IDescriptorSet EnumLineDashStyles()
		{
			return lineDashStyles;
		}

		public DescriptorProxy Line1Style
		{
			get
			{
				if (line1Style == null)
					line1Style = new DescriptorProxy(
						new DescriptorProxy.SetValueMethod(SetLine1DashStyle),
						new DescriptorProxy.GetValueMethod(GetLine1DashStyle),
						null,
						null,
						new DescriptorProxy.EnumeratingMethod(EnumLineDashStyles)
						);
				return line1Style;
			}
		}
		private IDescriptor GetLine1DashStyle()
		{
			return setup.Line1DashStyle;
		}
		private void SetLine1DashStyle(IDescriptor value)
		{
            int index = lineDashStyles.IndexOf(value);
			// The value is looked up in lineDashStyles, and the entry from the set is stored
			// rather than the argument. A value that IndexOf does not find gives -1 and leaves
			// Line1DashStyle unchanged.
			if (index >= 0) setup.Line1DashStyle = lineDashStyles[index];
        }

		public DescriptorProxy Line2Style
		{
			get
			{
				if (line2Style == null)
					line2Style = new DescriptorProxy(
						new DescriptorProxy.SetValueMethod(SetLine2DashStyle),
						new DescriptorProxy.GetValueMethod(GetLine2DashStyle),
						null,
						null,
						new DescriptorProxy.EnumeratingMethod(EnumLineDashStyles)
						);
				return line2Style;
			}
		}
		private IDescriptor GetLine2DashStyle()
		{
			return setup.Line2DashStyle;
		}
		private void SetLine2DashStyle(IDescriptor value)
		{
			int index = lineDashStyles.IndexOf(value);
			if (index >= 0) setup.Line2DashStyle = lineDashStyles[index];
		}

		/// <summary>
		/// Holds one setup and one y-axis index so that its GetTitle and SetTitle can serve as
		/// delegates for a single axis.
		/// </summary>
		private class YAxisTitleProxyImpl
		{
			private IGraphPreviewPreferenceSetup setup;
			private int yAxisIndex;

			public YAxisTitleProxyImpl(IGraphPreviewPreferenceSetup setup, int yAxisIndex)
			{
				Throw.ForNull(setup);
				if (yAxisIndex < 0 || yAxisIndex >= setup.YAxesTitle.Count) throw new ArgumentOutOfRangeException();

				this.setup = setup;
				this.yAxisIndex = yAxisIndex;
			}

			public string GetTitle()
			{
				return setup.YAxesTitle[yAxisIndex];

			}

			public void SetTitle(string value)
			{
				if (value != null) setup.YAxesTitle[yAxisIndex] = string.Copy(value);

			}
		}

		/// <summary>
		/// Each instance builds its own PlotDashStyles, which both lists the choices for this axis
		/// and filters what SetDashStyle will store.
		/// </summary>
		private class YPlotDashStyleProxyImpl
		{
			private IGraphPreviewPreferenceSetup setup;
			private int yAxisIndex;

			private PlotDashStyles plotDashStyles;

			public YPlotDashStyleProxyImpl(IGraphPreviewPreferenceSetup setup, int yAxisIndex)
			{
				Throw.ForNull(setup);
				if (yAxisIndex < 0 || yAxisIndex >= setup.YPlotDashStyles.Count) throw new ArgumentOutOfRangeException();

				this.setup = setup;
				this.yAxisIndex = yAxisIndex;

				plotDashStyles = new PlotDashStyles();
			}

			public IDescriptor GetDashStyle()
			{
				return setup.YPlotDashStyles[yAxisIndex];
			}

			public void SetDashStyle(IDescriptor value)
			{
				int index = plotDashStyles.IndexOf(value);
				// Only a value found in plotDashStyles is written, as the set's own entry. A value
				// that is not found leaves the axis style unchanged.
				if (index >= 0) setup.YPlotDashStyles[yAxisIndex] = plotDashStyles[index];
			}

			public IDescriptorSet EnumDashStyles()
			{
				return plotDashStyles;
			}
		}
	}
}
