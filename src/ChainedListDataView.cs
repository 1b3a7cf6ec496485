namespace Agilent.BELDEREX.Analysis.Operation
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
	using Agilent.BELDEREX.DataModels;

	/// <summary>
	/// Represents a delegating view for chained list displays.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The following methods and properties are available only after the
	/// AnalysisSetup has been set to this class using
	/// <see cref="ChainedListDataView.AnalysisSetup">AnalysisSetup</see>
	/// property.
	/// </para>
	/// <list type="bullet">
	/// <item><description>Clear</description></item>
	/// <item><description>AddDataRange</description></item>
	/// <item><description>SetData</description></item>
	/// <item><description>WriteCachedData</description></item>
	/// </list>
	/// </remarks>
	public partial class ChainedListDataView : IListDataView, IDisposable
	{
		IListAnalysisSetup analysisSetup;
		IListAnalysisSetup dataSetup;
		IListDisplay display;
		/// <summary>
		/// One shared empty descriptor set, used whenever no data setup is assigned, so every
		/// instance without a setup points at the same object.
		/// </summary>
		static readonly DatumDescriptorSet emptyDatum = new DatumDescriptorSet();
		IDatumDescriptorSet sinkDatum;
		IDatumDescriptor[] listDatum;
		int viewIndex;
		int dataIndex;
		bool viewIndexVisible;
		bool dataStatusVisible;
		bool physicalUnitVisible;
		NumberDisplayFormat numberFormat;
		bool tracing;
		ArrayList cachedData;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ChainedListDataView class.
		/// </summary>
		public ChainedListDataView()
		{
			this.analysisSetup = null;
			this.dataSetup = null;
			this.display = null;
			this.sinkDatum = emptyDatum;
			this.listDatum = new IDatumDescriptor[0];
			this.cachedData = new ArrayList();
			// display setup
			this.viewIndex = 0;
			// Row numbering for the display starts at 1. Every path that restarts output from the
			// first row (SetData, WriteCachedData, Clear) sets it back to 1.
			this.dataIndex = 1;
			this.viewIndexVisible = false;
			this.dataStatusVisible = true;
			this.physicalUnitVisible = true;
			this.numberFormat = NumberDisplayFormat.Exponential;
			// runtime info
			this.tracing = false;
		}

		#endregion

		#region Operations

		/// <summary>
		/// Disposes the object.
		/// </summary>
		public void Dispose()
		{
			this.sinkDatum = emptyDatum;
			this.listDatum = new IDatumDescriptor[0];
			this.cachedData.Clear();
			this.analysisSetup = null;
			this.dataSetup = null;
			this.display = null;
		}

		#endregion

		#region Interface IListDataView

		/// <summary>
		/// Gets or sets the analysis method datails.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If set to a null reference, empty string will be displayed on the analysis view.
		/// </para>
		/// </remarks>
		public IListAnalysisSetup AnalysisSetup
		{
			get
			{
				return this.analysisSetup;
			}
			set
			{
				this.analysisSetup = value;
				this.listDatum = this.analysisSetup == null
					? new IDatumDescriptor[0] : this.analysisSetup.Descriptors;
			}
		}

		/// <summary>
		/// Reloads analysis method datails.
		/// </summary>
		public void ReloadAnalysisSetup()
		{
			if (this.analysisSetup != null)
			{
				this.listDatum = this.analysisSetup.Descriptors;
			}
		}

		/// <summary>
		/// Gets or sets measurement task details.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This property is equivalent to AnalysisSetup property except
		/// the setting is used for measurement value output.
		/// </para>
		/// </remarks>
		public IListAnalysisSetup DataSetup
		{
			get
			{
				return this.dataSetup;
			}
			set
			{
				// Cached rows belong to the previous setup, so they are dropped and tracing is
				// switched off before the new setup's sink descriptors are taken.
				this.cachedData.Clear();
				this.Tracing = false;
				this.dataSetup = value;
				this.sinkDatum = this.dataSetup == null
					? emptyDatum : this.dataSetup.SinkDescriptors;
			}
		}

		/// <summary>
		/// Reloads measurement task datails.
		/// </summary>
		public void ReloadDataSetup()
		{
			if (this.dataSetup != null)
			{
				this.sinkDatum = this.dataSetup.SinkDescriptors;
			}
		}

		/// <summary>
		/// Gets or sets the delegation display.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If set to a null reference, measurement or analysis value will be discarded.
		/// </para>
		/// </remarks>
		public IListDisplay Display
		{
			get { return this.display; }
			set { this.display = value; }
		}

		/// <summary>
		/// Gets or sets a value that specifies which value to be displayed on the view index column.
		/// </summary>
		public int ViewIndex
		{
			get
			{
				return this.viewIndex;
			}
			set
			{
				this.viewIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies operation mode of measurement data view.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If set to true, measurement values are delegated to the display.
		/// If set to false, measurement values are cached inside the instance.
		/// </para>
		/// </remarks>
		public bool Tracing
		{
			get { return this.tracing; }
			set { this.tracing = value; }
		}

		/// <summary>
		/// Gets or sets a value that specifies whether a ViewIndex column will be displayed or not.
		/// </summary>
		public bool ViewIndexVisible
		{
			get { return this.viewIndexVisible; }
			set { this.viewIndexVisible = value; }
		}

		/// <summary>
		/// Gets or sets a value that specifies whether a status colmn will be displayed or not.
		/// </summary>
		public bool DataStatusVisible
		{
			get { return this.dataStatusVisible; }
			set { this.dataStatusVisible = value; }
		}

		/// <summary>
		/// Gets or sets a value that specifies whether a unit labels will be included in values or not.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If this property is set to true, unit symbols will be appended to the number.
		/// </para>
		/// </remarks>
		public bool PhysicalUnitVisible
		{
			get { return this.physicalUnitVisible; }
			set { this.physicalUnitVisible = value; }
		}

		/// <summary>
		/// Gets or sets a value that specifies number display format.
		/// </summary>
		/// <remarks>
		/// <para>
		/// NumberDisplayFormat.Exponential: use exponential format. As a result,
		/// numbers will be displayed like 5.00000E-001.
		/// </para>
		/// <para>
		/// NumberDisplayFormat.Fixed: use fixed point format. As a result, numbers
		/// will be displayed like 0.50000E-000.
		/// </para>
		/// </remarks>
		public NumberDisplayFormat NumberFormat
		{
			get { return this.numberFormat; }
			set { this.numberFormat = value; }
		}

		/// <summary>
		/// Adds given measurement data to the view.
		/// </summary>
		/// <param name="data">new data to be added</param>
		public void AddDataRange(IQualifiedDouble[][] data)
		{
			Throw.ForNull(data);

			// With no display the rows are not written anywhere, but they are still cached below.
			if (display != null)
				display.WriteValuesSequentially(this.GetOutputValues(data, ref this.dataIndex));

			// Rows are cached whether or not they were displayed, so WriteCachedData and GetValues
			// can later replay or read every row added since the last reset.
			for (int i = 0; i < data.Length; i++)
			{
				cachedData.Add(data[i]);
			}
		}

		/// <summary>
		/// Adds given analysis results to the view.
		/// </summary>
		/// <param name="data">analysis results</param>
		public void SetData(IQualifiedDouble[][] data)
		{
			Throw.ForNull(data);

			// SetData replaces the data rather than appending to it. The cache is emptied first so
			// it ends up holding only these rows.
			cachedData.Clear();
			if (display != null)
			{
				// Numbering restarts at 1 only when there is a display to rewrite. RewriteValues
				// replaces this view's whole section instead of appending to it.
				dataIndex = 1;
				display.RewriteValues(this.GetOutputValues(data, ref this.dataIndex));
			}

			for (int i = 0; i < data.Length; i++)
			{
				cachedData.Add(data[i]);
			}
			// After a full replacement the view leaves tracing mode.
			tracing = false;
		}

		/// <summary>
		/// Adds inernal measurement data to the view.
		/// </summary>
		public void WriteCachedData()
		{
			if (display != null)
			{
				// Replays the whole cache from row 1 with WriteValues, not the sequential variant.
				// Nothing is written when no display is attached.
				IQualifiedDouble[][] d = (IQualifiedDouble[][])cachedData.ToArray(typeof(IQualifiedDouble[]));
				dataIndex = 1;
				display.WriteValues(this.GetOutputValues(d, ref this.dataIndex));
			}
		}

		/// <summary>
		/// Clears the internal measurement data and the view.
		/// </summary>
		public void Clear()
		{
			// The cached rows are dropped together with the display contents.
			// dataIndex is reset only when a display exists.
			cachedData.Clear();
			if (display != null)
			{
				display.Clear();
				this.dataIndex = 1;
			}
		}

		/// <summary>
		/// Gets the internal measurement data.
		/// </summary>
		/// <returns>analysis results</returns>
		public double[][] GetValues()
		{
			// Qualifiers are dropped and only each Value is returned. An empty cache gives an
			// empty outer array, and each inner array keeps its row's own length.
			IQualifiedDouble[][] iQD = (IQualifiedDouble[][])cachedData.ToArray(typeof(IQualifiedDouble[]));
			double[][] ret = new double[iQD.GetLength(0)][];
			for (int i = 0; i < iQD.Length; i++)
			{
				ret[i] = new double[iQD[i].Length];
				for (int j = 0; j < iQD[i].Length; j++)
				{
					ret[i][j] = iQD[i][j].Value;
				}
			}
			return ret;
		}

		#endregion
	}
}
