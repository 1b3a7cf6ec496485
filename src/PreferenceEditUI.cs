/*
 * Edits graph display preferences through a tabbed WinForms control bound to a
 * PreferenceEditProxy. SetProxy loads every control from the proxy, binds the combo and numeric
 * fields to proxies backed by delegates, and snapshots the loaded values into initialProxy. After
 * that, each control event writes its value straight into proxy, and PreviewCurrentSetting copies
 * proxy into the optional previewProxy and raises ShowingPreview. Apply pushes previewProxy back
 * into proxy, raises Applying and takes a new snapshot; ReturnColorsToInitialData writes the
 * snapshot back. SetProxy must run before the user changes anything, because most handlers use
 * proxy without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.GuiModels;
using Ap = Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Dr = Agilent.BELDEREX.DataModels;


namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// The eight Y rows map to zero-based axis indexes throughout, with Y1 as index 0 and Y8 as
	/// index 7, in the handlers, the getters and setters, and every control array.
	/// </summary>
	public class PreferenceEditUI : UserControl
	{
	  /// <summary>
	  /// Shared by all instances and handed to the nested list editor in the constructor. It
	  /// replaces the regular font that the layout code gives that editor.
	  /// </summary>
	  private static readonly Font inputComponentFont = new Font("Tahoma", 9.75f, FontStyle.Bold);

	  /// <summary>
	  /// The object being edited. It stays null until SetProxy. The owner-draw and preset handlers
	  /// test for null; the other handlers dereference it directly.
	  /// </summary>
	  private PreferenceEditProxy proxy;
	  /// <summary>
	  /// Kept so the text size handlers can check again whether the point fields are editable after
	  /// a size change.
	  /// </summary>
	  private TextPreferenceEditProxy textProxy;
	  /// <summary>
	  /// Optional mirror that receives a full copy of proxy on every edit. While it is null,
	  /// PreviewCurrentSetting does nothing.
	  /// </summary>
	  private PreferenceEditProxy previewProxy;

	  public PreferenceEditUI()
	  {
		// Must come first, because every statement below uses the controls it creates. It also
		// subscribes the layout handlers before the preview delegates added here, so on a change
		// the value reaches proxy before the preview copies it.
		InitializeComponent();

		// Each custom event starts with an empty handler, so OnApplying, OnLoadDefaultInvoking and
		// OnSaveDefaultInvoking can invoke their delegate without a null check even when nobody
		// has subscribed.
		this.applying = Fallback;
		this.loadDefaultInvoking = Fallback;
		this.saveDefaultInvoking = Fallback;

		proxy = null;

		// Configure thickness fields
		ComboBoxStringField[] thicknessFields
		  = new ComboBoxStringField[]
		  {
			this.y1ThickField,
			this.y2ThickField,
			this.y3ThickField,
			this.y4ThickField,
			this.y5ThickField,
			this.y6ThickField,
			this.y7ThickField,
			this.y8ThickField
		  };
		// Thickness combos are selection-only and owner-drawn, so ThickField_DrawItem paints a
		// line sample in place of the item text. Every selection change refreshes the preview.
		foreach (ComboBoxStringField field in thicknessFields)
		{
		  field.SelectionOnly = true;
		  field.DrawMode = DrawMode.OwnerDrawFixed;
		  field.DrawItem += ThickField_DrawItem;
		  field.ComboBoxSelectIndexChanged += delegate(object sender, EventArgs e) { PreviewCurrentSetting(); };
		}

		// Configure style fields
		ComboBoxStringField[] styleFields = new ComboBoxStringField[]
		  {
			this.gridStyleField,
			this.lineStyleField
		  };
		// Grid and line style combos paint a dashed sample through StyleField_DrawItem.
		foreach (ComboBoxStringField field in styleFields)
		{
		  field.SelectionOnly = true;
		  field.DrawMode = DrawMode.OwnerDrawFixed;
		  field.DrawItem += StyleField_DrawItem;
		  field.ComboBoxSelectIndexChanged += delegate(object sender, EventArgs e) { PreviewCurrentSetting(); };
		}
        // The VAR2 label style combo keeps normal text drawing and only triggers a preview.
        this.var2LabelStyleField.ComboBoxSelectIndexChanged += delegate(object sender, EventArgs e) { PreviewCurrentSetting(); };

		ComboBoxStringField[] plotStyleFields = new ComboBoxStringField[]
		  {
			this.y1StyleField,
			this.y2StyleField,
			this.y3StyleField,
			this.y4StyleField,
			this.y5StyleField,
			this.y6StyleField,
			this.y7StyleField,
			this.y8StyleField
		  };
		// Plot style combos paint a line, a marker or both through PlotStyleField_DrawItem.
		foreach (ComboBoxStringField field in plotStyleFields)
		{
		  field.SelectionOnly = true;
		  field.DrawMode = DrawMode.OwnerDrawFixed;
		  field.DrawItem += PlotStyleField_DrawItem;
		  field.ComboBoxSelectIndexChanged += delegate(object sender, EventArgs e) { PreviewCurrentSetting(); };
		}

		// Each box here except changeColorCheckbox has a layout CheckedChanged handler that writes
		// proxy, and that handler was subscribed first. The preview delegate added below therefore
		// runs after the value is stored. changeColorCheckbox writes proxy on Click instead.
		CheckBox[] checkbox = new CheckBox[]
		  {
			this.graphCheckBox,
			this.logoCheckBox,
			this.gridCheckBox,
			this.setupSummaryCheckBox,
			this.markerGuideLineCheckbox,
			this.addUnitSymbolCheckbox,
			this.activeSideIndicatorCheckbox,
			this.deviceIdCheckbox,
			this.setupNameCheckbox,
			this.changeColorCheckbox,
			this.listCheckBox,
			this.scalarCheckBox,
			this.ticksCheckBox,
			this.var2LabelCheckbox,
			this.parametersCheckbox,
			this.allwaysOnTopCheckbox,
		  };
		foreach (CheckBox cb in checkbox)
		  cb.CheckedChanged += delegate(object sender, EventArgs e) { PreviewCurrentSetting(); };


	
		// Three preset color sets, followed by the plain string Customized. The selection handler
		// and RefreshCurrentColorSet treat any item that is not a PresetGraphColors as the custom
		// entry.
		presetColorsField.Items.AddRange(new object[]
		  {
			PresetGraphColors.ClassicTest,
			PresetGraphColors.TracerTest,
			PresetGraphColors.Grayscale,
			"Customized"
		  });
		// Setting the index raises presetColorsField_SelectedIndexChanged, wired during layout.
		// That handler returns at once because proxy is still null.
		presetColorsField.SelectedIndex = 0;
		this.suspendPreview= false;


		// The List tab stays hidden until SetProxy(ListPreferenceEditProxy) adds it back.
		this.tabControl1.TabPages.Remove(this.tabPageListPreference);
		this.listPreferenceEditUI.InputComponentFont = inputComponentFont;
	  }

	  protected override void OnLoad(EventArgs e)
	  {
		base.OnLoad(e);

		FieldSetTraits traits = new FieldSetTraits();
		// One FieldSetTraits instance is applied, at load time, to each tab's content panel and to
		// the nested list editor.
		traits.ApplyTo(this.visibilityPanel);
		traits.ApplyTo(this.graphColorPanel);
		traits.ApplyTo(this.traceColorPanel);
		traits.ApplyTo(this.textSizePanel);
		traits.ApplyTo(this.scalePanel);
		traits.ApplyTo(this.listPanel);
		traits.ApplyTo(this.listPreferenceEditUI);

	  }

	  /// <summary>
	  /// These option checkboxes are exposed to the host. The remaining option boxes are protected
	  /// fields, reachable only from subclasses.
	  /// </summary>
	  public CheckBox GraphCheckBox {
		get { return this.graphCheckBox; }
	  }

	  public CheckBox LogoCheckBox {
		get { return this.logoCheckBox; }
	  }
	  public CheckBox GridCheckBox {
		get { return this.gridCheckBox; }
	  }
	  public CheckBox SetupSummaryCheckBox {
		get { return this.setupSummaryCheckBox; }
	  }
	  public CheckBox ListCheckBox {
		get { return this.listCheckBox; }
	  }
	  public CheckBox ScalarCheckBox {
		get { return this.scalarCheckBox; }
	  }
	  public CheckBox ActiveSideIndicatorCheckBox {
		get { return this.activeSideIndicatorCheckbox; }
	  }

	  public void SetProxy(PreferenceEditProxy argProxy)
	  {
		Throw.ForNull(argProxy);

		// Stored before any control is touched, because setting Checked below raises the layout
		// handlers, which write the same value straight back into proxy.
		proxy = argProxy;

		// Set CheckBox state
		graphCheckBox.Checked = proxy.GraphVisible;
		logoCheckBox.Checked = proxy.LogoVisible;
		gridCheckBox.Checked = proxy.GridVisible;
		setupSummaryCheckBox.Checked = proxy.SetupSummaryVisible;
		markerGuideLineCheckbox.Checked = proxy.MarkerGuideLineVisible;
		addUnitSymbolCheckbox.Checked = proxy.UnitSymbolAdditional;

		activeSideIndicatorCheckbox.Checked = proxy.ActiveSideIndicatorVisible;
		deviceIdCheckbox.Checked = proxy.DeviceIdVisible;
		setupNameCheckbox.Checked = proxy.SetupNameVisible;
		changeColorCheckbox.Checked = proxy.ChangeColorEnabled;

		listCheckBox.Checked = proxy.ListVisible;
		scalarCheckBox.Checked = proxy.ScalarVisible;
		ticksCheckBox.Checked = proxy.MinorTicksValueVisible;
		this.var2LabelCheckbox.Checked = proxy.Var2LabelVisible;

		parametersCheckbox.Checked = proxy.ParametersVisible;
		allwaysOnTopCheckbox.Checked = proxy.AlwaysOnTop;

		// Each color button shows its color as BackColor, and ChooseColor later uses that color as
		// the dialog's starting value.
		bgColorButton.BackColor = proxy.BgColor;
		textColorButton.BackColor = proxy.TextColor;
		gridColorButton.BackColor = proxy.GridColor;
		lineColorButton.BackColor = proxy.LineColor;
		var2LabelColorButton.BackColor= proxy.Var2LabelColor;
this.changeToColorButton.BackColor  = proxy.ChangeToColor;


		// If the format is neither Engineering nor Scientific, both buttons end up unchecked.
		// Assigning an unchanged Checked value raises no event, which is why the three Eng
		// handlers are called directly below: they set the digit fields' Enabled state in every
		// case.
		cursorEngRadioButton.Checked = (proxy.CursorFormat == NumberDisplayFormat.Engineering);
		cursorSciRadioButton.Checked = (proxy.CursorFormat == NumberDisplayFormat.Scientific);
		this.cursorDigitsField.Text = (proxy.CursorDigits.ToString());
		markerEngRadioButton.Checked = (proxy.MarkerFormat == NumberDisplayFormat.Engineering);
		markerSciRadioButton.Checked = (proxy.MarkerFormat == NumberDisplayFormat.Scientific);
		this.markerDigitsField.Text = (proxy.MarkerDigits.ToString());
		interceptEngRadioButton.Checked = (proxy.InterceptFormat == NumberDisplayFormat.Engineering);
		interceptSciRadioButton.Checked = (proxy.InterceptFormat == NumberDisplayFormat.Scientific);
		this.interceptDigitsField.Text = (proxy.InterceptDigits.ToString());
		// Auto and Fixed are two views of the single GridNumberFixity flag, and exactly one of
		// them is checked.
		this.gridAutoRadioButton.Checked = (!proxy.GridNumberFixity);
		this.gridFixedRadioButton.Checked = (proxy.GridNumberFixity);
		// This box is hidden in the layout but is still loaded here and written back by its
		// handler.
		this.verticalMarginCheckbox.Checked = (proxy.AddsVerticalMargin);

		// The direct calls also write Engineering into proxy when that button is checked, and each
		// call previews once if previewProxy is set.
		cursorEngRadioButton_CheckedChanged(cursorEngRadioButton, new System.EventArgs());
		markerEngRadioButton_CheckedChanged(markerEngRadioButton, new System.EventArgs());
		interceptEngRadioButton_CheckedChanged(interceptEngRadioButton, new System.EventArgs());
		// Binding happens only now that proxy is set. Each StringProxy captures
		// proxy.EnumerateThickness and the similar methods as method-group delegates bound to this
		// proxy instance, so a later SetProxy with another proxy rebinds them.
		AssignThicknessFieldProxy();
		AssignPlotStyleFieldProxy();
		AssignStyleFieldProxy();
		// The text size and scale fields take proxies supplied by the PreferenceEditProxy, not
		// delegates built in this class.
		AssignTextSizeFieldProxy(proxy.TextProxy);
		AssignScaleFieldProxy(proxy.ScaleProxy);
		AssignDigitsFieldProxy();

		// Pushes per-axis visibility and color into the controls and refreshes the combo fields
		// after their proxies are bound.
		RefreshPlotProperties();

		// The snapshot is taken after all loading. The Customized preset and
		// ReturnColorsToInitialData therefore restore exactly the values shown at the start; Apply
		// refreshes the snapshot.
		this.initialProxy = new PreferenceEditProxy();
		proxy.CopyValuesTo(this.initialProxy);

		// Selects the preset that matches the loaded colors, or else Customized. suspendPreview is
		// false here, so any change of index runs the preset handler, which applies that set to
		// proxy and previewProxy.
		this.RefreshCurrentColorSet();
	  }

	  public void SetProxy(ListPreferenceEditProxy argProxy)
	  {
		Throw.ForNull(argProxy);

		// The Contains check keeps repeated calls from adding the List page twice.
		this.listPreferenceEditUI.SetProxy(argProxy);
		if (!tabControl1.TabPages.Contains(this.tabPageListPreference))
		  tabControl1.TabPages.Add(this.tabPageListPreference);

	  }

	  /// <summary>
	  /// Apply and ReturnColorsToInitialData expect this proxy to be set. The other handlers skip
	  /// the preview while it is null.
	  /// </summary>
	  public void SetPreviewProxy(PreferenceEditProxy argProxy)
	  {
		Throw.ForNull(argProxy);

		previewProxy = argProxy;
	  }


	  public void SetItemizer(IItemizer itemizer)
	  {
		// A null itemizer is ignored, and earlier assignments stay in place. Otherwise the
		// itemizer goes to every coordinator that EnumerateTextFieldCoordinator lists.
		if (itemizer == null) return;

		ITextFieldCoordinator[] coordinators= this.EnumerateTextFieldCoordinator();
		foreach (ITextFieldCoordinator coordinator in coordinators)
		{
		  coordinator.Itemizer = itemizer;
		}
	  }

	  public void SetMessenger(IMessenger messenger)
	  {
		// A null messenger is ignored in the same way; otherwise it reaches the same 15
		// coordinators.
		if (messenger == null) return;

		ITextFieldCoordinator[] coordinators = this.EnumerateTextFieldCoordinator();
		foreach (ITextFieldCoordinator coordinator in coordinators)
		{
		  coordinator.Messenger = messenger;
		}
	  }

	  /// <summary>
	  /// Each thickness combo reads and writes through a delegate pair that forwards to
	  /// proxy.Get/SetPlotThickness with a fixed axis index from 0 to 7. Its item list comes from
	  /// proxy.EnumerateThickness.
	  /// </summary>
	  private void AssignThicknessFieldProxy()
	  {
		this.y1ThickField.Coordinator.Proxy = new StringProxy(new StringProxy.SetValueMethod(this.SetY1Thickness), new StringProxy.GetValueMethod(this.GetY1Thickness), null, null, proxy.EnumerateThickness);
		this.y2ThickField.Coordinator.Proxy = new StringProxy(new StringProxy.SetValueMethod(this.SetY2Thickness), new StringProxy.GetValueMethod(this.GetY2Thickness), null, null, proxy.EnumerateThickness);
		this.y3ThickField.Coordinator.Proxy = new StringProxy(new StringProxy.SetValueMethod(this.SetY3Thickness), new StringProxy.GetValueMethod(this.GetY3Thickness), null, null, proxy.EnumerateThickness);
		this.y4ThickField.Coordinator.Proxy = new StringProxy(new StringProxy.SetValueMethod(this.SetY4Thickness), new StringProxy.GetValueMethod(this.GetY4Thickness), null, null, proxy.EnumerateThickness);
		this.y5ThickField.Coordinator.Proxy = new StringProxy(new StringProxy.SetValueMethod(this.SetY5Thickness), new StringProxy.GetValueMethod(this.GetY5Thickness), null, null, proxy.EnumerateThickness);
		this.y6ThickField.Coordinator.Proxy = new StringProxy(new StringProxy.SetValueMethod(this.SetY6Thickness), new StringProxy.GetValueMethod(this.GetY6Thickness), null, null, proxy.EnumerateThickness);
		this.y7ThickField.Coordinator.Proxy = new StringProxy(new StringProxy.SetValueMethod(this.SetY7Thickness), new StringProxy.GetValueMethod(this.GetY7Thickness), null, null, proxy.EnumerateThickness);
		this.y8ThickField.Coordinator.Proxy = new StringProxy(new StringProxy.SetValueMethod(this.SetY8Thickness), new StringProxy.GetValueMethod(this.GetY8Thickness), null, null, proxy.EnumerateThickness);
	  }

	  /// <summary>
	  /// Grid and line styles share EnumerateStyle, whose strings StyleField_DrawItem parses as
	  /// DashStyle names. The VAR2 label style has its own list and is drawn as plain text.
	  /// </summary>
	  private void AssignStyleFieldProxy()
	  {
		this.gridStyleField.Coordinator.Proxy = new StringProxy(new StringProxy.SetValueMethod(this.SetGridStyle), new StringProxy.GetValueMethod(this.GetGridStyle), null, null, proxy.EnumerateStyle);
		this.lineStyleField.Coordinator.Proxy = new StringProxy(new StringProxy.SetValueMethod(this.SetLineStyle), new StringProxy.GetValueMethod(this.GetLineStyle), null, null, proxy.EnumerateStyle);
		this.var2LabelStyleField.Coordinator.Proxy = new StringProxy(new StringProxy.SetValueMethod(this.SetVar2LabelStyle), new StringProxy.GetValueMethod(this.GetVar2LabelStyle), null, null, proxy.EnumerateVar2LabelStyle);
	  }
	  /// <summary>
	  /// Uses the same binding as thickness, built from parallel arrays. setMethods[i],
	  /// getMethods[i] and plotStyleFields[i] must stay in the same axis order; for example, index
	  /// 2 ties y3StyleField to SetY3PlotStyle and GetY3PlotStyle.
	  /// </summary>
	  private void AssignPlotStyleFieldProxy()
	  {
		Action<string>[] setMethods = {
		  new Action<string>(this.SetY1PlotStyle),
		  new Action<string>(this.SetY2PlotStyle),
		  new Action<string>(this.SetY3PlotStyle),
		  new Action<string>(this.SetY4PlotStyle),
		  new Action<string>(this.SetY5PlotStyle),
		  new Action<string>(this.SetY6PlotStyle),
		  new Action<string>(this.SetY7PlotStyle),
		  new Action<string>(this.SetY8PlotStyle),
		};
		Func<string>[] getMethods = {
		  new Func<string>(this.GetY1PlotStyle),
		  new Func<string>(this.GetY2PlotStyle),
		  new Func<string>(this.GetY3PlotStyle),
		  new Func<string>(this.GetY4PlotStyle),
		  new Func<string>(this.GetY5PlotStyle),
		  new Func<string>(this.GetY6PlotStyle),
		  new Func<string>(this.GetY7PlotStyle),
		  new Func<string>(this.GetY8PlotStyle),
		};
		ComboBoxStringField[] plotStyleFields
		  = new ComboBoxStringField[]
		  {
			this.y1StyleField,
			this.y2StyleField,
			this.y3StyleField,
			this.y4StyleField,
			this.y5StyleField,
			this.y6StyleField,
			this.y7StyleField,
			this.y8StyleField
		  };

		for (int i = 0; i < plotStyleFields.Length; i++)
		{
		  plotStyleFields[i].Coordinator.Proxy
			= new StringProxy(
				new StringProxy.SetValueMethod(setMethods[i]),
				new StringProxy.GetValueMethod(getMethods[i]),
				null,
				null,
				proxy.EnumeratePlotStyle);
		}
	  }

	  /// <summary>
	  /// Also keeps textProxy for the size handlers. Each call adds another subscription to the
	  /// coordinator ValueChanged events, so every extra SetProxy call adds another preview call
	  /// per change.
	  /// </summary>
	  private void AssignTextSizeFieldProxy(TextPreferenceEditProxy textProxy)
	  {
		this.textProxy= textProxy;

		this.axisTitleTextSizeField.Coordinator.Proxy= textProxy.AxisTitleTextSizeProxy;
		this.axisTitleTextPointField.Coordinator.Proxy= textProxy.AxisTitleTextPointProxy;

		this.scaleTextSizeField.Coordinator.Proxy = textProxy.ScaleTextSizeProxy;
		this.scaleTextPointField.Coordinator.Proxy = textProxy.ScaleTextPointProxy;

		this.legendTextSizeField.Coordinator.Proxy = textProxy.LegendTextSizeProxy;
		this.legendTextPointField.Coordinator.Proxy = textProxy.LegendTextPointProxy;

		// Move coordination of point fields to the parent "PreferenceEditUI"
		this.axisTitleTextSizeField.Coordinator.ValueChanged += this.AxisTitleTextSizeField_ValueChanged;
		this.scaleTextSizeField.Coordinator.ValueChanged += this.ScaleTextSizeField_ValueChanged;
		this.legendTextSizeField.Coordinator.ValueChanged += this.LegendTextSizeField_ValueChanged;

		// One shared handler serves the three point fields, which only need a preview.
		EventHandler step = delegate(object sender, EventArgs e) { this.PreviewCurrentSetting(); };
		// A point field and its label are enabled only while the text proxy reports the point
		// value as editable. The size handlers check this again after every size change.
		axisTitleTextPointField.Enabled
		  = this.axisTitleTextPointLabel.Enabled
		  = textProxy.IsAxisTitleTextPointEditable();
		this.axisTitleTextPointField.Coordinator.ValueChanged += step;

		this.scaleTextPointField.Enabled
		  = this.scaleTextPointLabel.Enabled
		  = textProxy.IsScaleTextPointEditable();
		this.scaleTextPointField.Coordinator.ValueChanged += step;

		this.legendTextPointField.Enabled
		  = this.legendTextPointLabel.Enabled
		  = textProxy.IsLegendTextPointEditable();
		this.legendTextPointField.Coordinator.ValueChanged += step;
	  }

	  private void AssignScaleFieldProxy(ScalePreferenceEditProxy scaleProxy)
	  {
		// Binds the field for the number of decades that show minor ticks, and previews each
		// change to it.
		this.decadeCountToSuppressTickField.Coordinator.Proxy = proxy.ScaleProxy.DecadeCountToSuppressTickProxy;
		this.decadeCountToSuppressTickField.Coordinator.ValueChanged += delegate(object sender, EventArgs e) { PreviewCurrentSetting(); };
	  }

	  private void AssignDigitsFieldProxy()
	  {
		// The four null arguments leave these numeric proxies without extra settings. Setting a
		// value writes proxy and previews at once.
		this.cursorDigitsField.Coordinator.Proxy = new NumericProxy(new NumericProxy.SetValueMethod(this.SetCursorDigits), new NumericProxy.GetValueMethod(this.GetCursorDigits), null, null, null, null);
		this.markerDigitsField.Coordinator.Proxy = new NumericProxy(new NumericProxy.SetValueMethod(this.SetMarkerDigits), new NumericProxy.GetValueMethod(this.GetMarkerDigits), null, null, null, null);
		this.interceptDigitsField.Coordinator.Proxy = new NumericProxy(new NumericProxy.SetValueMethod(this.SetInterceptDigits), new NumericProxy.GetValueMethod(this.GetInterceptDigits), null, null, null, null);
	  }

	  private void RefreshPlotProperties()
	  {
		CheckBox[] plotVisibleChecks
		  = new CheckBox[]
		  {
			this.y1VisibleCheck,
			this.y2VisibleCheck,
			this.y3VisibleCheck,
			this.y4VisibleCheck,
			this.y5VisibleCheck,
			this.y6VisibleCheck,
			this.y7VisibleCheck,
			this.y8VisibleCheck
		  };
		Button[] plotColorButtons
		  = new Button[]
		  {
			this.y1ColorButton,
			this.y2ColorButton,
			this.y3ColorButton,
			this.y4ColorButton,
			this.y5ColorButton,
			this.y6ColorButton,
			this.y7ColorButton,
			this.y8ColorButton
		  };
		ComboBoxStringField[] plotThickFields
		  = new ComboBoxStringField[]
		  {
			this.y1ThickField,
			this.y2ThickField,
			this.y3ThickField,
			this.y4ThickField,
			this.y5ThickField,
			this.y6ThickField,
			this.y7ThickField,
			this.y8ThickField
		  };
		// MaxYAxesCount must not exceed the eight rows in these arrays, or the indexing throws.
		// Setting Checked raises the yN visibility handlers, which store the same value and
		// preview.
		for (int i = 0; i < proxy.MaxYAxesCount; i++)
		{
		  plotVisibleChecks[i].Checked = proxy.GetPlotVisible(i);
		  plotColorButtons[i].BackColor = proxy.GetPlotColor(i);
		  IStringProxy stringProxy
			= plotThickFields[i].Coordinator.Proxy;
		  (stringProxy as IStringProxyManip).AssertValueChange();
		}

		// Refresh model for each style GUI component
		ComboBoxStringField[] styleFields = new ComboBoxStringField[]
		  {
			this.gridStyleField,
			this.lineStyleField
		  };
		foreach (ComboBoxStringField field1 in styleFields)
		{
		  IStringProxy stringProxy
			= field1.Coordinator.Proxy;
		  (stringProxy as IStringProxyManip).AssertValueChange();
		}

		ComboBoxStringField[] plotStyleFields
		  = new ComboBoxStringField[]
		  {
			this.y1StyleField,
			this.y2StyleField,
			this.y3StyleField,
			this.y4StyleField,
			this.y5StyleField,
			this.y6StyleField,
			this.y7StyleField,
			this.y8StyleField
		  };
		for (int i = 0; i < proxy.MaxYAxesCount; i++)
		{
		  IStringProxy stringProxy
			= plotStyleFields[i].Coordinator.Proxy;
		  (stringProxy as IStringProxyManip).AssertValueChange();
		}
	  }

	  private Color ChooseColor(PictureBox pictureBox)
	  {
		// A null control raises ArgumentNullException before any dialog opens.
		if (pictureBox == null)
		  throw new ArgumentNullException();

		ColorDialog dlg = new ColorDialog();
		dlg.Color = pictureBox.BackColor;
		// The dialog result is ignored. After Cancel, dlg.Color still holds the starting color, so
		// the control keeps its color and that same color is returned.
		dlg.ShowDialog();
		pictureBox.BackColor = dlg.Color ;
		dlg.Dispose();

		return pictureBox.BackColor;
	  }
	  /// <summary>
	  /// Every color handler uses this overload. On Cancel the caller writes the unchanged button
	  /// color back into proxy.
	  /// </summary>
	  private Color ChooseColor(Button pictureButton)
	  {
		if (pictureButton == null)
		  throw new ArgumentNullException();

		ColorDialog dlg = new ColorDialog();
		dlg.Color = pictureButton.BackColor;
		dlg.ShowDialog();
		pictureButton.BackColor = dlg.Color;
		dlg.Dispose();

		return pictureButton.BackColor;
	  }

	  /// <summary>
	  /// Backing delegate for Applying. It starts as Fallback, and subscribers can never remove
	  /// that private handler, so it is never null.
	  /// </summary>
	  private EventHandler applying;
	  public event EventHandler Applying
	  {
		add { this.applying+= value; }
		remove { this.applying -= value; }
	  }
	  /// <summary>
	  /// Raised from Apply after previewProxy has been copied into proxy and before the snapshot is
	  /// taken again, so subscribers read the applied values from proxy.
	  /// </summary>
	  protected void OnApplying()
	  {
		this.applying(this, EventArgs.Empty);
	  }

	  private EventHandler loadDefaultInvoking;
	  public event EventHandler LoadDefaultInvoking
	  {
		add { this.loadDefaultInvoking += value; }
		remove { this.loadDefaultInvoking -= value; }
	  }
	  /// <summary>
	  /// Raised by LoadDefault. Loading the defaults is left entirely to subscribers.
	  /// </summary>
	  protected void OnLoadDefaultInvoking()
	  {
		this.loadDefaultInvoking(this, EventArgs.Empty);
	  }

	  private EventHandler saveDefaultInvoking;
	  public event EventHandler SaveDefaultInvoking
	  {
		add { this.saveDefaultInvoking+= value; }
		remove { this.saveDefaultInvoking -= value; }
	  }
	  /// <summary>
	  /// Raised by SaveDefault. Saving the defaults is left entirely to subscribers.
	  /// </summary>
	  protected void OnSaveDefaultInvoking()
	  {
		this.saveDefaultInvoking(this, EventArgs.Empty);
	  }

	public void Apply()
	{
	  // previewProxy holds the latest values because every edit copies proxy into it. This copy
	  // must come before OnApplying so listeners find the final values in proxy.
	  this.previewProxy.CopyValuesTo(this.proxy);
	  OnApplying();
	  // Taken after the handlers run, so a later Customized preset or ReturnColorsToInitialData
	  // returns to the applied state, not to the state at SetProxy.
	  this.proxy.CopyValuesTo(this.initialProxy);

	}

	/// <summary>
	/// Empty handler used as the first subscriber of Applying, LoadDefaultInvoking and
	/// SaveDefaultInvoking.
	/// </summary>
	private void Fallback(object sender, EventArgs e)
	{
	}

	public void LoadDefault()
	{
	  OnLoadDefaultInvoking();
	}

	public void SaveDefault()
	{
	  OnSaveDefaultInvoking();
	}

	private void graphCheckBox_CheckedChanged(object sender, EventArgs e)
	{
	  // The layout handlers for the option boxes only store the value. The preview comes from the
	  // delegate added in the constructor, which runs after this one.
	  proxy.GraphVisible = graphCheckBox.Checked;
	}

	private void logoCheckBox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.LogoVisible = logoCheckBox.Checked;
	}

	private void gridCheckBox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.GridVisible = gridCheckBox.Checked;
	}

	private void ticksCheckBox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.MinorTicksValueVisible = ticksCheckBox.Checked;
	}

	private void var2LabelCheckBox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.Var2LabelVisible = var2LabelCheckbox.Checked;
	}

	private void parametersCheckbox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.ParametersVisible = parametersCheckbox.Checked;
	}

	private void setupSummaryCheckBox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.SetupSummaryVisible = setupSummaryCheckBox.Checked;
	}

	private void markerGuideLineCheckBox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.MarkerGuideLineVisible = markerGuideLineCheckbox.Checked;
	}

	private void addUnitSignCheckBox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.UnitSymbolAdditional = addUnitSymbolCheckbox.Checked;
	}

	private void activeSideIndicatorCheckBox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.ActiveSideIndicatorVisible = activeSideIndicatorCheckbox.Checked;
	}

	private void deviceIdCheckBox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.DeviceIdVisible = deviceIdCheckbox.Checked;
	}

	private void setupNameCheckBox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.SetupNameVisible= setupNameCheckbox.Checked;
	}
	private void listCheckBox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.ListVisible = listCheckBox.Checked;
	}

	private void scalarCheckBox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.ScalarVisible = scalarCheckBox.Checked;
	}

	private void allwaysOnTopCheckbox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.AlwaysOnTop = allwaysOnTopCheckbox.Checked;
	}

	/// <summary>
	/// Wired to Click in the layout, not to CheckedChanged, so this handler previews on its own
	/// after storing the flag.
	/// </summary>
	private void changeColorCheckBox_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.ChangeColorEnabled= changeColorCheckbox.Checked;
	  this.PreviewCurrentSetting();
	}

	private void y1VisibleCheck_CheckedChanged(object sender, EventArgs e)
	{
	  // Each visibility row passes its zero-based axis index: Y1 is 0, through Y8 at 7.
	  proxy.SetPlotVisible(0, y1VisibleCheck.Checked);
	  this.PreviewCurrentSetting();
	}

	private void y2VisibleCheck_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.SetPlotVisible(1, y2VisibleCheck.Checked);
	  this.PreviewCurrentSetting();
	}

	private void y3VisibleCheck_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.SetPlotVisible(2, y3VisibleCheck.Checked);
	  this.PreviewCurrentSetting();
	}

	private void y4VisibleCheck_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.SetPlotVisible(3, y4VisibleCheck.Checked);
	  this.PreviewCurrentSetting();
	}

	private void y5VisibleCheck_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.SetPlotVisible(4, y5VisibleCheck.Checked);
	  this.PreviewCurrentSetting();
	}

	private void y6VisibleCheck_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.SetPlotVisible(5, y6VisibleCheck.Checked);
	  this.PreviewCurrentSetting();
	}

	private void y7VisibleCheck_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.SetPlotVisible(6, y7VisibleCheck.Checked);
	  this.PreviewCurrentSetting();
	}

	private void y8VisibleCheck_CheckedChanged(object sender, EventArgs e)
	{
	  proxy.SetPlotVisible(7, y8VisibleCheck.Checked);
	  this.PreviewCurrentSetting();
	}

	#region Drawing ComboBox items by OwnerDraw
	private void ThickField_DrawItem(object sender, DrawItemEventArgs e)
	{
	  // Items can be painted before SetProxy. Nothing is drawn until proxy exists.
	  if (proxy == null) return;

	  // The whole thickness list is parsed again on every item paint, so the item index maps
	  // directly to a width. float.Parse uses the current culture.
	  string[] thicknessStrings = proxy.EnumerateThickness();
	  float[] thicknesses = new float[thicknessStrings.Length];
	  for (int i = 0; i < thicknessStrings.Length; i++)
	  {
		float thickness;
		try
		{
		  thickness = float.Parse(thicknessStrings[i]);
		}
		catch (FormatException)
		{
		  // Failed to parse number
		  return;
		}
		catch (OverflowException) {
		  // Given number is too big
		  return;
		}
		// A bad entry (unparsable, NaN, infinite or negative) ends the handler before anything is
		// drawn, so one bad entry blanks every item. For example, the list {"1", "x"} paints
		// nothing, even for item 0.
		if (float.IsNaN(thickness) || float.IsInfinity(thickness) || thickness < 0)
		  // Invalid number
		  return;

		thicknesses[i] = thickness;
	  }

	  // The index is -1 when the combo draws with no item selected. That case, and any index
	  // outside the list, paints nothing.
	  if (e.Index >= 0 && e.Index < thicknesses.Length)
	  {

		// A selected item gets its normal back color with a gray overlay at alpha 64 of 255, about
		// a quarter opacity, instead of the highlight that DrawBackground would paint.
		if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
		{
		  using (SolidBrush backBrush = new SolidBrush(e.BackColor))
		  {
			e.Graphics.FillRectangle(backBrush, e.Bounds);
		  }
		  using (SolidBrush frontBrush = new SolidBrush(Color.FromArgb(64, 128, 128, 128)))
		  {
			e.Graphics.FillRectangle(frontBrush, e.Bounds);
		  }
		}
		else
		{
		  e.DrawBackground();
		}
		// A thickness of 0 passes the check above, but DrawLineSample draws nothing for it.
		DrawLineSample(e.Graphics, e.Bounds, thicknesses[e.Index]);

		e.DrawFocusRectangle();
	  }
	}

	private void StyleField_DrawItem(object sender, DrawItemEventArgs e)
	{
	  if (proxy == null) return;

	  string[] styleStrings = proxy.EnumerateStyle();
	  DashStyle[] styles = new DashStyle[styleStrings.Length];
	  for (int i = 0; i < styleStrings.Length; i++)
		styles[i] = (DashStyle)Enum.Parse(typeof(DashStyle), styleStrings[i]);
	  if (e.Index >= 0 && e.Index < styles.Length)
	  {
		if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
		{
		  using (SolidBrush backBrush = new SolidBrush(e.BackColor))
		  {
			e.Graphics.FillRectangle(backBrush, e.Bounds);
		  }
		  using (SolidBrush frontBrush = new SolidBrush(Color.FromArgb(64, 128, 128, 128)))
		  {
			e.Graphics.FillRectangle(frontBrush, e.Bounds);
		  }
		}
		else
		{
		  e.DrawBackground();
		}
		DrawLineSampleWithStyle(e.Graphics, e.Bounds, styles[e.Index]);

		e.DrawFocusRectangle();
	  }

	}

	private void PlotStyleField_DrawItem(object sender, DrawItemEventArgs e)
	{
	  if (proxy == null) return;

	  string[] styleStrings = proxy.EnumeratePlotStyle();
	  Ap.PlotStyle[] styles = new Ap.PlotStyle[styleStrings.Length];
	  for (int i = 0; i < styleStrings.Length; i++)
		styles[i] = (Ap.PlotStyle)Enum.Parse(typeof(Ap.PlotStyle), styleStrings[i]);
	  if (e.Index >= 0 && e.Index < styles.Length)
	  {
		if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
		{
		  using (SolidBrush backBrush = new SolidBrush(e.BackColor))
		  {
			e.Graphics.FillRectangle(backBrush, e.Bounds);
		  }
		  using (SolidBrush frontBrush = new SolidBrush(Color.FromArgb(64, 128, 128, 128)))
		  {
			e.Graphics.FillRectangle(frontBrush, e.Bounds);
		  }
		}
		else
		{
		  e.DrawBackground();
		}
		DrawPlotStyleSample(e.Graphics, e.Bounds, styles[e.Index]);

		e.DrawFocusRectangle();
	  }

	}
	#endregion

	#region Event handlers

	private void AxisTitleTextSizeField_ValueChanged(object sender, EventArgs e)
	{
	  // A new axis title size can change whether a point size may be typed, so editability is read
	  // again from textProxy before the preview.
	  axisTitleTextPointField.Enabled
		= this.axisTitleTextPointLabel.Enabled
		= this.textProxy.IsAxisTitleTextPointEditable();
	  this.PreviewCurrentSetting();
	}

	private void ScaleTextSizeField_ValueChanged(object sender, EventArgs e)
	{
	  // Same rule for the scale text: the point field follows the editability reported for the new
	  // size.
	  scaleTextPointField.Enabled
		= this.scaleTextPointLabel.Enabled
		= this.textProxy.IsScaleTextPointEditable();
	  this.PreviewCurrentSetting();
	}

	private void LegendTextSizeField_ValueChanged(object sender, EventArgs e)
	{
	  // Same rule for the legend text.
	  legendTextPointField.Enabled
		= this.legendTextPointLabel.Enabled
		= this.textProxy.IsLegendTextPointEditable();
	  this.PreviewCurrentSetting();
	}
	#endregion Event handlers

	private void DrawLineSample(Graphics g, Rectangle rect, float thickness)
	{
	  // Draws a black line inset 5 pixels from each side, at the vertical middle. For bounds with
	  // Left 0, Right 68, Top 21 and Height 21, the line runs from x 5 to x 63 at y 31, since 21 +
	  // 21/2 gives 31 with integer division.
	  if (g != null && thickness > 0)
	  {
		using (Pen pen = new Pen(Brushes.Black, thickness))
		{
		  int left = rect.Left + 5;
		  int right = rect.Right - 5;
		  int centreline = rect.Top + rect.Height / 2;
		  g.DrawLine(pen, left, centreline, right, centreline);
		}
	  }
	}

	private void DrawLineSampleWithStyle(Graphics g, Rectangle rect, DashStyle style)
	{
	  if (g != null)
	  {
		// Same geometry as the thickness sample, with a 1-pixel pen in the given dash style.
		using (Pen pen = new Pen(Brushes.Black, 1))
		{
		  pen.DashStyle = style;

		  int left = rect.Left + 5;
		  int right = rect.Right - 5;
		  int centreline = rect.Top + rect.Height/2;
		  g.DrawLine(pen, left, centreline, right, centreline);
		}
	  }
	}

	private void DrawPlotStyleSample(Graphics g, Rectangle rect, Ap.PlotStyle style)
	{
	  if (g != null)
	  {
		// Two independent switches. Line and every WithLine style draw a solid line first; then
		// every marker style draws a mark on top. So SquareWithLine gets both, and Line gets only
		// the line. A style listed in neither switch draws nothing.
		switch (style)
		{
		  case Ap.PlotStyle.Line:
		  case Ap.PlotStyle.SquareWithLine:
		  case Ap.PlotStyle.DiamondWithLine:
		  case Ap.PlotStyle.CircleWithLine:
		  case Ap.PlotStyle.PlusWithLine:
			DrawLineSampleWithStyle(g, rect, DashStyle.Solid);
			break;
		}

		int markSize;
		Point markCenter;
		switch (style)
		{
		  case Ap.PlotStyle.Square:
		  case Ap.PlotStyle.Diamond:
		  case Ap.PlotStyle.Circle:
		  case Ap.PlotStyle.Plus:
		  case Ap.PlotStyle.SquareWithLine:
		  case Ap.PlotStyle.DiamondWithLine:
		  case Ap.PlotStyle.CircleWithLine:
		  case Ap.PlotStyle.PlusWithLine:
			// The mark is 90% of the smaller side, truncated. For a 70 x 21 item that is (int)(21
			// x 0.9) = 18, centered at (Left + 35, Top + 10).
			markSize
			  = (int)(Math.Min(rect.Width, rect.Height) * 0.9);
			markCenter
			  = new Point(
				  rect.Left + rect.Width / 2,
				  rect.Top + rect.Height / 2);
			RenderablePlot.DrawPlotMark(
			  g,
			  rect,
			  style,
			  markCenter,
			  markSize,
			  Color.Black);
			break;
		}
	  }
	}

	// Implement Thickness accessors as delegate of PreferenceEditProxy's accessors
	private string GetY1Thickness() {
	  // Getters and setters below differ only in the fixed axis index they pass to proxy.
	  return proxy.GetPlotThickness(0);
	}
	private string GetY2Thickness() {
	  return proxy.GetPlotThickness(1);
	}
	private string GetY3Thickness() {
	  return proxy.GetPlotThickness(2);
	}
	private string GetY4Thickness() {
	  return proxy.GetPlotThickness(3);
	}
	private string GetY5Thickness() {
	  return proxy.GetPlotThickness(4);
	}
	private string GetY6Thickness() {
	  return proxy.GetPlotThickness(5);
	}
	private string GetY7Thickness() {
	  return proxy.GetPlotThickness(6);
	}
	private string GetY8Thickness() {
	  return proxy.GetPlotThickness(7);
	}
	private void SetY1Thickness(string value) {
	  proxy.SetPlotThickness(0, value);
	}
	private void SetY2Thickness(string value) {
	  proxy.SetPlotThickness(1, value);
	}
	private void SetY3Thickness(string value) {
	  proxy.SetPlotThickness(2, value);
	}
	private void SetY4Thickness(string value) {
	  proxy.SetPlotThickness(3, value);
	}
	private void SetY5Thickness(string value) {
	  proxy.SetPlotThickness(4, value);
	}
	private void SetY6Thickness(string value) {
	  proxy.SetPlotThickness(5, value);
	}
	private void SetY7Thickness(string value) {
	  proxy.SetPlotThickness(6, value);
	}
	private void SetY8Thickness(string value) {
	  proxy.SetPlotThickness(7, value);
	}

	// Implement Line style accessors as delegate of PreferenceEditProxy's accessors
	private string GetGridStyle() {
	  return proxy.GetPlotGridStyle();
	}
	private void SetGridStyle(string value) {
	  proxy.SetPlotGridStyle(value);
	}
	private string GetLineStyle() {
	  return proxy.GetPlotLineStyle();
	}
	private void SetLineStyle(string value) {
	  proxy.SetPlotLineStyle(value);
	}
	private string GetVar2LabelStyle() {
	  return proxy.GetVar2LabelStyle();
	}
	private void SetVar2LabelStyle(string value) {
	  proxy.SetVar2LabelStyle (value);
	}

	// Implement Plot style accessors as delegate of PreferenceEditProxy's accessors
	private string GetY1PlotStyle() {
	  return proxy.GetPlotStyle(0);
	}
	private string GetY2PlotStyle() {
	  return proxy.GetPlotStyle(1);
	}
	private string GetY3PlotStyle() {
	  return proxy.GetPlotStyle(2);
	}
	private string GetY4PlotStyle() {
	  return proxy.GetPlotStyle(3);
	}
	private string GetY5PlotStyle() {
	  return proxy.GetPlotStyle(4);
	}
	private string GetY6PlotStyle() {
	  return proxy.GetPlotStyle(5);
	}
	private string GetY7PlotStyle() {
	  return proxy.GetPlotStyle(6);
	}
	private string GetY8PlotStyle() {
	  return proxy.GetPlotStyle(7);
	}
	private void SetY1PlotStyle(string value) {
	  proxy.SetPlotStyle(0, value);
	}
	private void SetY2PlotStyle(string value) {
	  proxy.SetPlotStyle(1, value);
	}
	private void SetY3PlotStyle(string value) {
	  proxy.SetPlotStyle(2, value);
	}
	private void SetY4PlotStyle(string value) {
	  proxy.SetPlotStyle(3, value);
	}
	private void SetY5PlotStyle(string value) {
	  proxy.SetPlotStyle(4, value);
	}
	private void SetY6PlotStyle(string value) {
	  proxy.SetPlotStyle(5, value);
	}
	private void SetY7PlotStyle(string value) {
	  proxy.SetPlotStyle(6, value);
	}
	private void SetY8PlotStyle(string value) {
	  proxy.SetPlotStyle(7, value);
	}

	#region Number proxies
	private void SetCursorDigits(Dr.IQualifiedDouble value)
	{
	  // Digit setters preview immediately. Thickness and style setters do not, because their
	  // preview comes from the combo's selection event.
	  proxy.SetCursorDigits(value);
	  this.PreviewCurrentSetting();
	}
	private Dr.IQualifiedDouble GetCursorDigits()
	{
	  return proxy.GetCursorDigits();
	}
	private void SetMarkerDigits(Dr.IQualifiedDouble value)
	{
	  proxy.SetMarkerDigits(value);
	  this.PreviewCurrentSetting();
	}
	private Dr.IQualifiedDouble GetMarkerDigits()
	{
	  return proxy.GetMarkerDigits();
	}
	private void SetInterceptDigits(Dr.IQualifiedDouble value)
	{
	  proxy.SetInterceptDigits(value);
	  this.PreviewCurrentSetting();
	}
	private Dr.IQualifiedDouble GetInterceptDigits()
	{
	  return proxy.GetInterceptDigits();
	}
	#endregion

	private ITextFieldCoordinator[] EnumerateTextFieldCoordinator()
	{
	  // Lists the coordinators that receive the itemizer and messenger: the eight thickness
	  // combos, the six text size and point fields and the decade field, 15 in all. Style combos
	  // and digit fields are not included.
	  return new ITextFieldCoordinator[]
		{
		  this.y1ThickField.Coordinator,
		  this.y2ThickField.Coordinator,
		  this.y3ThickField.Coordinator,
		  this.y4ThickField.Coordinator,
		  this.y5ThickField.Coordinator,
		  this.y6ThickField.Coordinator,
		  this.y7ThickField.Coordinator,
		  this.y8ThickField.Coordinator,
		  this.axisTitleTextSizeField.Coordinator,
		  this.axisTitleTextPointField.Coordinator,
		  this.scaleTextSizeField.Coordinator,
		  this.scaleTextPointField.Coordinator,
		  this.legendTextSizeField.Coordinator,
		  this.legendTextPointField.Coordinator,
		  this.decadeCountToSuppressTickField.Coordinator,
		};
	}

	// Toggle between collapsed and maximum size when double clicked on title bar
	protected override void WndProc(ref Message m)
	{
	  // 0xA3 is the Win32 message for a left double click in the non-client area, such as the
	  // title bar.
	  const int WM_NC_LBUTTONDBLCLK = 0xA3;
	  if (m.Msg == WM_NC_LBUTTONDBLCLK)
	  {
		Size originalSize = this.Size;

		// At exactly MaximumSize the control collapses to 20 pixels tall and keeps its width; at
		// any other size it expands to MaximumSize. For example, with MaximumSize 442 x 386, one
		// double click gives 442 x 20 and the next gives 442 x 386 again.
		if (originalSize.Equals(this.MaximumSize))
		  this.Size = new Size(this.Size.Width, 20);
		else
		  this.Size = this.MaximumSize;
		// Returning without calling base.WndProc consumes the message, so the default double-click
		// handling does not run.
		return;
	  }

	  base.WndProc(ref m);
	}
	private void cursorEngRadioButton_CheckedChanged(object sender, System.EventArgs e)
	{
		// Digits apply only to the engineering format, so the digits field is enabled exactly
		// while Engineering is checked. Nothing is written when the button is unchecked, because
		// the Sci handler of the pair writes Scientific in that case.
		this.cursorDigitsField.Enabled = this.cursorEngRadioButton.Checked;
		if (this.cursorEngRadioButton.Checked)
		  this.proxy.CursorFormat =  NumberDisplayFormat.Engineering;
		this.PreviewCurrentSetting();
	}

	private void markerEngRadioButton_CheckedChanged(object sender, System.EventArgs e)
	{
		this.markerDigitsField.Enabled = this.markerEngRadioButton.Checked;
		if (this.markerEngRadioButton.Checked)
		  this.proxy.MarkerFormat =  NumberDisplayFormat.Engineering;
		this.PreviewCurrentSetting();
	}

	private void interceptEngRadioButton_CheckedChanged(object sender, System.EventArgs e)
	{
		this.interceptDigitsField.Enabled = this.interceptEngRadioButton.Checked;
		if (this.interceptEngRadioButton.Checked)
		  this.proxy.InterceptFormat =  NumberDisplayFormat.Engineering;
		this.PreviewCurrentSetting();
	}

	private void cursorSciRadioButton_CheckedChanged(object sender, System.EventArgs e)
	{
		// Only the newly checked button writes the format. The Eng handler of the same pair
		// updates the digits field's Enabled state.
		if (this.cursorSciRadioButton.Checked)
		  this.proxy.CursorFormat =  NumberDisplayFormat.Scientific;
		this.PreviewCurrentSetting();
	}

	private void markerSciRadioButton_CheckedChanged(object sender, System.EventArgs e)
	{
		if (this.markerSciRadioButton.Checked)
		  this.proxy.MarkerFormat =  NumberDisplayFormat.Scientific;
		this.PreviewCurrentSetting();
	}

	private void interceptSciRadioButton_CheckedChanged(object sender, System.EventArgs e)
	{
		if (this.interceptSciRadioButton.Checked)
		  this.proxy.InterceptFormat =  NumberDisplayFormat.Scientific;
		this.PreviewCurrentSetting();
	}

	/// <summary>
	/// True only inside OnColorSettingChanged. This lets RefreshCurrentColorSet move the preset
	/// selection without applying a color set again.
	/// </summary>
	private bool suspendPreview;
	private void presetColorsField_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Also returns during construction, while proxy is still null.
		if (this.suspendPreview) return;
		if (this.proxy == null) return;

		PresetGraphColors colorSet = this.presetColorsField.SelectedItem as PresetGraphColors;
		// previewProxy is first synced with proxy, and then both receive the same colors, so the
		// preview matches the edited values.
		if (this.previewProxy != null)
		  this.proxy.CopyValuesTo(this.previewProxy);

		// Choosing Customized, which is a string item, rebuilds a color set from the snapshot.
		// This restores the colors held at SetProxy or at the last Apply.
		if (colorSet == null)
		{
		  // Setting of initial values
		  colorSet= new PresetGraphColors(this.initialProxy);
		}

		colorSet.SetColorsToProxy(this.proxy);
		if (this.previewProxy != null)
		  colorSet.SetColorsToProxy(this.previewProxy);

		// The buttons are updated last so the controls show the applied set. The Y1 to Y8 buttons
		// are passed in axis order.
		colorSet.SetColorsToGUI(
		  this.bgColorButton,
		  this.textColorButton,
		  this.gridColorButton,
		  this.lineColorButton,
		  this.var2LabelColorButton,
		  this.changeToColorButton,
		  new Button[] {
			this.y1ColorButton,
			this.y2ColorButton,
			this.y3ColorButton,
			this.y4ColorButton,
			this.y5ColorButton,
			this.y6ColorButton,
			this.y7ColorButton,
			this.y8ColorButton,
		  }
		  );
		// Raised directly rather than through PreviewCurrentSetting, so it fires even when
		// previewProxy is null.
		this.OnShowingPereview();
	}

	/// <summary>
	/// The snapshot created in SetProxy and refreshed by Apply. It is null until SetProxy runs.
	/// </summary>
	private PreferenceEditProxy initialProxy;
	public void ReturnColorsToInitialData()
	{
	  // Writes the snapshot into both proxies but does not reload the controls. The controls keep
	  // showing their current values until SetProxy runs again.
	  this.initialProxy.CopyValuesTo(this.proxy);
	  this.initialProxy.CopyValuesTo(this.previewProxy);
	}

	/// <summary>
	/// Unlike the three other events, this one has no Fallback subscriber, so OnShowingPereview
	/// checks it for null.
	/// </summary>
	private event EventHandler showingPreview;
	public event EventHandler ShowingPreview
	{
	  add { this.showingPreview+= value; }
	  remove { this.showingPreview -= value; }
	}
	protected void OnShowingPereview()
	{
	  if (this.showingPreview != null)
		this.showingPreview(this, EventArgs.Empty);
	}

	private void RefreshCurrentColorSet()
	{
	  // Picks the first item that either is not a PresetGraphColors or matches proxy. The
	  // Customized string comes last, so a proxy matching a preset selects that preset, and any
	  // other colors select Customized.
	  for (int i = 0; i < this.presetColorsField.Items.Count; i++)
	  {
		PresetGraphColors colorSet = this.presetColorsField.Items[i] as PresetGraphColors;
		if (colorSet == null || colorSet.Equivalent(this.proxy))
		{
		  // Assigning the index that is already selected raises no SelectedIndexChanged.
		  this.presetColorsField.SelectedIndex = i;
		  break;
		}
	  }
	}
	private void OnColorSettingChanged()
	{
	  // Suspends the selection handler so that re-matching the combo cannot apply a preset over
	  // the color just chosen.
	  this.suspendPreview = true;
	  this.RefreshCurrentColorSet();
	  this.suspendPreview = false;
	}

	private void PreviewCurrentSetting()
	{
	  // Copies the whole proxy into previewProxy and raises ShowingPreview. With no preview proxy,
	  // nothing happens.
	  if (this.previewProxy != null)
	  {
		this.proxy.CopyValuesTo(this.previewProxy);
		this.OnShowingPereview();
	  }
	}

	private void presetColorsField_SelectedIndexChanged_1(object sender, EventArgs e)
	{
	}

	private void fixGridCheckbox_CheckedChanged(object sender, EventArgs e)
	{

	}

	private void verticalMarginCheckbox_CheckedChanged(object sender, EventArgs e)
	{
		// This box is hidden in the layout, so the handler runs when code sets Checked, as
		// SetProxy does.
		this.proxy.AddsVerticalMargin= this.verticalMarginCheckbox.Checked;
		this.PreviewCurrentSetting();
	}

	private void gridAutoRadioButton_CheckedChanged(object sender, EventArgs e)
	{
	  // Auto and Fixed share one panel, so checking one unchecks the other and both handlers run.
	  // Only the checked one writes; both preview.
	  if (this.gridAutoRadioButton.Checked)
		this.proxy.GridNumberFixity = false;
	  this.PreviewCurrentSetting();
	}

	private void gridFixedRadioButton_CheckedChanged(object sender, EventArgs e)
	{
	  if (this.gridFixedRadioButton.Checked)
		this.proxy.GridNumberFixity = true;
	  this.PreviewCurrentSetting();
	}

	#region Color selection
	private void bgColorButton_Click(object sender, EventArgs e)
	{
	  // Every color handler follows the same order: the dialog updates the button, the color goes
	  // into proxy, the preview refreshes, and the preset combo is matched again. The combo shows
	  // Customized once the colors no longer equal any preset.
	  this.proxy.BgColor = this.ChooseColor(this.bgColorButton);
	  this.PreviewCurrentSetting();
	  this.OnColorSettingChanged();
	}

	private void textColorButton_Click(object sender, EventArgs e)
	{
	  this.proxy.TextColor = this.ChooseColor(this.textColorButton);
	  this.PreviewCurrentSetting();
	  this.OnColorSettingChanged();
	}

	private void gridColorButton_Click(object sender, EventArgs e)
	{
	  this.proxy.GridColor = this.ChooseColor(this.gridColorButton);
	  this.PreviewCurrentSetting();
	  this.OnColorSettingChanged();
	}

	private void lineColorButton_Click(object sender, EventArgs e)
	{
	  this.proxy.LineColor = this.ChooseColor(this.lineColorButton);
	  this.PreviewCurrentSetting();
	  this.OnColorSettingChanged();
	}

	private void var2LabelColorButton_Click(object sender, EventArgs e)
	{
	  this.proxy.Var2LabelColor= this.ChooseColor(this.var2LabelColorButton);
	  this.PreviewCurrentSetting();
	  this.OnColorSettingChanged();
	}

	private void y1ColorButton_Click(object sender, EventArgs e)
	{
	  // Trace color rows pass their zero-based axis index: Y1 is 0, through Y8 at 7.
	  this.proxy.SetPlotColor(0, this.ChooseColor(this.y1ColorButton));
	  this.PreviewCurrentSetting();
	  this.OnColorSettingChanged();
	}

	private void y2ColorButton_Click(object sender, EventArgs e)
	{
	  this.proxy.SetPlotColor(1, this.ChooseColor(this.y2ColorButton));
	  this.PreviewCurrentSetting();
	  this.OnColorSettingChanged();
	}

	private void y3ColorButton_Click(object sender, EventArgs e)
	{
	  this.proxy.SetPlotColor(2, this.ChooseColor(this.y3ColorButton));
	  this.PreviewCurrentSetting();
	  this.OnColorSettingChanged();
	}

	private void y4ColorButton_Click(object sender, EventArgs e)
	{
	  this.proxy.SetPlotColor(3, this.ChooseColor(this.y4ColorButton));
	  this.PreviewCurrentSetting();
	  this.OnColorSettingChanged();
	}

	private void y5ColorButton_Click(object sender, EventArgs e)
	{
	  this.proxy.SetPlotColor(4, this.ChooseColor(this.y5ColorButton));
	  this.PreviewCurrentSetting();
	  this.OnColorSettingChanged();
	}

	private void y6ColorButton_Click(object sender, EventArgs e)
	{
	  this.proxy.SetPlotColor(5, this.ChooseColor(this.y6ColorButton));
	  this.PreviewCurrentSetting();
	  this.OnColorSettingChanged();
	}

	private void y7ColorButton_Click(object sender, EventArgs e)
	{
	  this.proxy.SetPlotColor(6, this.ChooseColor(this.y7ColorButton));
	  this.PreviewCurrentSetting();
	  this.OnColorSettingChanged();
	}

	private void y8ColorButton_Click(object sender, EventArgs e)
	{
	  this.proxy.SetPlotColor(7, this.ChooseColor(this.y8ColorButton));
	  this.PreviewCurrentSetting();
	  this.OnColorSettingChanged();
	}

	  private void changeToColorButton_Click(object sender, EventArgs e)
	  {
		this.proxy.ChangeToColor= this.ChooseColor(this.changeToColorButton);
		this.PreviewCurrentSetting();
		this.OnColorSettingChanged();
	  }
	#endregion Color selection

	#region Component Designer generated code

	/// <summary>
	/// Nothing in this class assigns this container, so it stays null and Dispose skips it.
	/// </summary>
	private System.ComponentModel.IContainer components;

	protected override void Dispose(bool disposing)
	{
	  // Disposes the components container when disposing is true; the base class then disposes the
	  // child controls.
	  if (disposing && components != null)
	  {
		components.Dispose();
	  }
	  base.Dispose(disposing);
	}

	/// <summary>
	/// Creates every child control, sets positions, fonts and tab order, and wires the handlers
	/// while layout is suspended. The constructor later removes the List page. The combo, digit and
	/// text size fields get their proxies only in SetProxy.
	/// </summary>
	private void InitializeComponent()
	{
	  this.resetButton = new System.Windows.Forms.Button();
	  this.tabControl1 = new System.Windows.Forms.TabControl();
	  this.tabPageGraphColor = new System.Windows.Forms.TabPage();
	  this.graphColorPanel = new System.Windows.Forms.Panel();
	  this.var2LabelColorButton = new System.Windows.Forms.Button();
	  this.gridColorButton = new System.Windows.Forms.Button();
	  this.lineColorButton = new System.Windows.Forms.Button();
	  this.textColorButton = new System.Windows.Forms.Button();
	  this.bgColorButton = new System.Windows.Forms.Button();
	  this.grStyleLabel = new System.Windows.Forms.Label();
	  this.grColorLabel = new System.Windows.Forms.Label();
	  this.var2LabelStyleField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.lineStyleField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.gridStyleField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.lineLabel = new System.Windows.Forms.Label();
	  this.gridLabel = new System.Windows.Forms.Label();
	  this.var2Label = new System.Windows.Forms.Label();
	  this.textLabel = new System.Windows.Forms.Label();
	  this.bgLabel = new System.Windows.Forms.Label();
	  this.tabPageGraphTraceColor = new System.Windows.Forms.TabPage();
	  this.traceColorPanel = new System.Windows.Forms.Panel();
	  this.changeToColorButton = new System.Windows.Forms.Button();
	  this.y8ColorButton = new System.Windows.Forms.Button();
	  this.y4ColorButton = new System.Windows.Forms.Button();
	  this.y6ColorButton = new System.Windows.Forms.Button();
	  this.y2ColorButton = new System.Windows.Forms.Button();
	  this.y7ColorButton = new System.Windows.Forms.Button();
	  this.y3ColorButton = new System.Windows.Forms.Button();
	  this.y5ColorButton = new System.Windows.Forms.Button();
	  this.y1ColorButton = new System.Windows.Forms.Button();
	  this.y8StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.y7StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.y6StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.y5StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.y4StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.y3StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.y2StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.y1StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.label1 = new System.Windows.Forms.Label();
	  this.y8ThickField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.y7ThickField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.y6ThickField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.y5ThickField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.y4ThickField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.y3ThickField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.y2ThickField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.y1ThickField = new Agilent.BELDEREX.GuiModels.ComboBoxStringField();
	  this.changeColorCheckbox = new System.Windows.Forms.CheckBox();
	  this.y8VisibleCheck = new System.Windows.Forms.CheckBox();
	  this.y7VisibleCheck = new System.Windows.Forms.CheckBox();
	  this.y6VisibleCheck = new System.Windows.Forms.CheckBox();
	  this.y5VisibleCheck = new System.Windows.Forms.CheckBox();
	  this.y4VisibleCheck = new System.Windows.Forms.CheckBox();
	  this.y3VisibleCheck = new System.Windows.Forms.CheckBox();
	  this.y2VisibleCheck = new System.Windows.Forms.CheckBox();
	  this.thicknessLabel = new System.Windows.Forms.Label();
	  this.colorLabel = new System.Windows.Forms.Label();
	  this.visibleLabel = new System.Windows.Forms.Label();
	  this.label2 = new System.Windows.Forms.Label();
	  this.y1VisibleCheck = new System.Windows.Forms.CheckBox();
	  this.label3 = new System.Windows.Forms.Label();
	  this.y8Label = new System.Windows.Forms.Label();
	  this.y7Label = new System.Windows.Forms.Label();
	  this.y6Label = new System.Windows.Forms.Label();
	  this.y5Label = new System.Windows.Forms.Label();
	  this.y4Label = new System.Windows.Forms.Label();
	  this.y3Label = new System.Windows.Forms.Label();
	  this.y2Label = new System.Windows.Forms.Label();
	  this.y1Label = new System.Windows.Forms.Label();
	  this.tabPageFormat = new System.Windows.Forms.TabPage();
	  this.scalePanel = new System.Windows.Forms.Panel();
	  this.label11 = new System.Windows.Forms.Label();
	  this.panel3 = new System.Windows.Forms.Panel();
	  this.interceptSciRadioButton = new System.Windows.Forms.RadioButton();
	  this.interceptEngRadioButton = new System.Windows.Forms.RadioButton();
	  this.interceptDigitsField = new Agilent.BELDEREX.GuiModels.TextBoxNumericField();
	  this.panel2 = new System.Windows.Forms.Panel();
	  this.markerSciRadioButton = new System.Windows.Forms.RadioButton();
	  this.markerEngRadioButton = new System.Windows.Forms.RadioButton();
	  this.markerDigitsField = new Agilent.BELDEREX.GuiModels.TextBoxNumericField();
	  this.panel1 = new System.Windows.Forms.Panel();
	  this.cursorDigitsField = new Agilent.BELDEREX.GuiModels.TextBoxNumericField();
	  this.cursorSciRadioButton = new System.Windows.Forms.RadioButton();
	  this.cursorEngRadioButton = new System.Windows.Forms.RadioButton();
	  this.panel4 = new System.Windows.Forms.Panel();
	  this.gridFixedRadioButton = new System.Windows.Forms.RadioButton();
	  this.gridAutoRadioButton = new System.Windows.Forms.RadioButton();
	  this.label5 = new System.Windows.Forms.Label();
	  this.label8 = new System.Windows.Forms.Label();
	  this.label7 = new System.Windows.Forms.Label();
	  this.label9 = new System.Windows.Forms.Label();
	  this.label6 = new System.Windows.Forms.Label();
	  this.label4 = new System.Windows.Forms.Label();
	  this.decadeCountToSuppressTickLatterLabel = new System.Windows.Forms.Label();
	  this.decadeCountToSuppressTickField = new Agilent.BELDEREX.GuiModels.TextBoxNumericField();
	  this.decadeCountToSuppressTickFormerLabel = new System.Windows.Forms.Label();
	  this.tabPageTextSize = new System.Windows.Forms.TabPage();
	  this.textSizePanel = new System.Windows.Forms.Panel();
	  this.legendTextPointLabel = new System.Windows.Forms.Label();
	  this.scaleTextPointLabel = new System.Windows.Forms.Label();
	  this.legendTextPointField = new Agilent.BELDEREX.GuiModels.TextBoxNumericField();
	  this.legendTextSizeField = new Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField();
	  this.scaleTextPointField = new Agilent.BELDEREX.GuiModels.TextBoxNumericField();
	  this.scaleTextSizeField = new Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField();
	  this.legendTextSizeLabel = new System.Windows.Forms.Label();
	  this.scaleTextSizeLabel = new System.Windows.Forms.Label();
	  this.axisTitleTextPointLabel = new System.Windows.Forms.Label();
	  this.axisTitleTextPointField = new Agilent.BELDEREX.GuiModels.TextBoxNumericField();
	  this.axisTitleTextSizeField = new Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField();
	  this.axisTitleTextSizeLabel = new System.Windows.Forms.Label();
	  this.tabPageEffectiveArea = new System.Windows.Forms.TabPage();
	  this.visibilityPanel = new System.Windows.Forms.Panel();
	  this.verticalMarginCheckbox = new System.Windows.Forms.CheckBox();
	  this.allwaysOnTopCheckbox = new System.Windows.Forms.CheckBox();
	  this.parametersCheckbox = new System.Windows.Forms.CheckBox();
	  this.var2LabelCheckbox = new System.Windows.Forms.CheckBox();
	  this.ticksCheckBox = new System.Windows.Forms.CheckBox();
	  this.setupNameCheckbox = new System.Windows.Forms.CheckBox();
	  this.deviceIdCheckbox = new System.Windows.Forms.CheckBox();
	  this.activeSideIndicatorCheckbox = new System.Windows.Forms.CheckBox();
	  this.logoCheckBox = new System.Windows.Forms.CheckBox();
	  this.addUnitSymbolCheckbox = new System.Windows.Forms.CheckBox();
	  this.markerGuideLineCheckbox = new System.Windows.Forms.CheckBox();
	  this.setupSummaryCheckBox = new System.Windows.Forms.CheckBox();
	  this.scalarCheckBox = new System.Windows.Forms.CheckBox();
	  this.listCheckBox = new System.Windows.Forms.CheckBox();
	  this.gridCheckBox = new System.Windows.Forms.CheckBox();
	  this.graphCheckBox = new System.Windows.Forms.CheckBox();
	  this.tabPageListPreference = new System.Windows.Forms.TabPage();
	  this.listPanel = new System.Windows.Forms.Panel();
	  this.label10 = new System.Windows.Forms.Label();
	  this.presetColorsField = new System.Windows.Forms.ComboBox();
	  this.listPreferenceEditUI = new ListPreferenceEditUI();
	  this.tabControl1.SuspendLayout();
	  this.tabPageGraphColor.SuspendLayout();
	  this.graphColorPanel.SuspendLayout();
	  this.tabPageGraphTraceColor.SuspendLayout();
	  this.traceColorPanel.SuspendLayout();
	  this.tabPageFormat.SuspendLayout();
	  this.scalePanel.SuspendLayout();
	  this.panel3.SuspendLayout();
	  this.panel2.SuspendLayout();
	  this.panel1.SuspendLayout();
	  this.panel4.SuspendLayout();
	  this.tabPageTextSize.SuspendLayout();
	  this.textSizePanel.SuspendLayout();
	  this.tabPageEffectiveArea.SuspendLayout();
	  this.visibilityPanel.SuspendLayout();
	  this.tabPageListPreference.SuspendLayout();
	  this.listPanel.SuspendLayout();
	  this.SuspendLayout();
	  // 
	  // resetButton
	  // 
	  this.resetButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
	  this.resetButton.Location = new System.Drawing.Point(17, 418);
	  this.resetButton.Name = "resetButton";
	  this.resetButton.Size = new System.Drawing.Size(129, 22);
	  this.resetButton.TabIndex = 207;
	  this.resetButton.Text = "&Reset to Default";
	  // 
	  // tabControl1
	  // 
	  this.tabControl1.Controls.Add(this.tabPageGraphColor);
	  this.tabControl1.Controls.Add(this.tabPageGraphTraceColor);
	  this.tabControl1.Controls.Add(this.tabPageFormat);
	  this.tabControl1.Controls.Add(this.tabPageTextSize);
	  this.tabControl1.Controls.Add(this.tabPageEffectiveArea);
	  this.tabControl1.Controls.Add(this.tabPageListPreference);
	  this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
	  this.tabControl1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.tabControl1.ItemSize = new System.Drawing.Size(99, 21);
	  this.tabControl1.Location = new System.Drawing.Point(0, 0);
	  this.tabControl1.Name = "tabControl1";
	  this.tabControl1.SelectedIndex = 0;
	  this.tabControl1.Size = new System.Drawing.Size(442, 352);
	  this.tabControl1.TabIndex = 208;
	  // 
	  // tabPageGraphColor
	  // 
	  this.tabPageGraphColor.Controls.Add(this.graphColorPanel);
	  this.tabPageGraphColor.Location = new System.Drawing.Point(4, 25);
	  this.tabPageGraphColor.Name = "tabPageGraphColor";
	  this.tabPageGraphColor.Size = new System.Drawing.Size(434, 323);
	  this.tabPageGraphColor.TabIndex = 1;
	  this.tabPageGraphColor.Text = "Color and Style";
	  this.tabPageGraphColor.UseVisualStyleBackColor = true;
	  // 
	  // graphColorPanel
	  // 
	  this.graphColorPanel.BackColor = System.Drawing.Color.FloralWhite;
	  this.graphColorPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.graphColorPanel.Controls.Add(this.var2LabelColorButton);
	  this.graphColorPanel.Controls.Add(this.gridColorButton);
	  this.graphColorPanel.Controls.Add(this.lineColorButton);
	  this.graphColorPanel.Controls.Add(this.textColorButton);
	  this.graphColorPanel.Controls.Add(this.bgColorButton);
	  this.graphColorPanel.Controls.Add(this.grStyleLabel);
	  this.graphColorPanel.Controls.Add(this.grColorLabel);
	  this.graphColorPanel.Controls.Add(this.var2LabelStyleField);
	  this.graphColorPanel.Controls.Add(this.lineStyleField);
	  this.graphColorPanel.Controls.Add(this.gridStyleField);
	  this.graphColorPanel.Controls.Add(this.lineLabel);
	  this.graphColorPanel.Controls.Add(this.gridLabel);
	  this.graphColorPanel.Controls.Add(this.var2Label);
	  this.graphColorPanel.Controls.Add(this.textLabel);
	  this.graphColorPanel.Controls.Add(this.bgLabel);
	  this.graphColorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
	  this.graphColorPanel.Location = new System.Drawing.Point(0, 0);
	  this.graphColorPanel.Name = "graphColorPanel";
	  this.graphColorPanel.Size = new System.Drawing.Size(434, 323);
	  this.graphColorPanel.TabIndex = 204;
	  // 
	  // var2LabelColorButton
	  // 
	  this.var2LabelColorButton.BackColor = System.Drawing.Color.White;
	  this.var2LabelColorButton.Location = new System.Drawing.Point(147, 157);
	  this.var2LabelColorButton.Name = "var2LabelColorButton";
	  this.var2LabelColorButton.Size = new System.Drawing.Size(40, 22);
	  this.var2LabelColorButton.TabIndex = 13;
	  this.var2LabelColorButton.UseVisualStyleBackColor = false;
	  this.var2LabelColorButton.Click += new System.EventHandler(this.var2LabelColorButton_Click);
	  // 
	  // gridColorButton
	  // 
	  this.gridColorButton.BackColor = System.Drawing.Color.White;
	  this.gridColorButton.Location = new System.Drawing.Point(147, 102);
	  this.gridColorButton.Name = "gridColorButton";
	  this.gridColorButton.Size = new System.Drawing.Size(40, 22);
	  this.gridColorButton.TabIndex = 9;
	  this.gridColorButton.UseVisualStyleBackColor = false;
	  this.gridColorButton.Click += new System.EventHandler(this.gridColorButton_Click);
	  // 
	  // lineColorButton
	  // 
	  this.lineColorButton.BackColor = System.Drawing.Color.White;
	  this.lineColorButton.Location = new System.Drawing.Point(147, 129);
	  this.lineColorButton.Name = "lineColorButton";
	  this.lineColorButton.Size = new System.Drawing.Size(40, 22);
	  this.lineColorButton.TabIndex = 11;
	  this.lineColorButton.UseVisualStyleBackColor = false;
	  this.lineColorButton.Click += new System.EventHandler(this.lineColorButton_Click);
	  // 
	  // textColorButton
	  // 
	  this.textColorButton.BackColor = System.Drawing.Color.White;
	  this.textColorButton.Location = new System.Drawing.Point(147, 74);
	  this.textColorButton.Name = "textColorButton";
	  this.textColorButton.Size = new System.Drawing.Size(40, 22);
	  this.textColorButton.TabIndex = 8;
	  this.textColorButton.UseVisualStyleBackColor = false;
	  this.textColorButton.Click += new System.EventHandler(this.textColorButton_Click);
	  // 
	  // bgColorButton
	  // 
	  this.bgColorButton.BackColor = System.Drawing.Color.White;
	  this.bgColorButton.Location = new System.Drawing.Point(147, 46);
	  this.bgColorButton.Name = "bgColorButton";
	  this.bgColorButton.Size = new System.Drawing.Size(40, 22);
	  this.bgColorButton.TabIndex = 7;
	  this.bgColorButton.UseVisualStyleBackColor = false;
	  this.bgColorButton.Click += new System.EventHandler(this.bgColorButton_Click);
	  // 
	  // grStyleLabel
	  // 
	  this.grStyleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.grStyleLabel.Location = new System.Drawing.Point(230, 21);
	  this.grStyleLabel.Name = "grStyleLabel";
	  this.grStyleLabel.Size = new System.Drawing.Size(53, 18);
	  this.grStyleLabel.TabIndex = 6;
	  this.grStyleLabel.Text = "Style";
	  // 
	  // grColorLabel
	  // 
	  this.grColorLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.grColorLabel.Location = new System.Drawing.Point(146, 21);
	  this.grColorLabel.Name = "grColorLabel";
	  this.grColorLabel.Size = new System.Drawing.Size(56, 18);
	  this.grColorLabel.TabIndex = 5;
	  this.grColorLabel.Text = "Color";
	  // 
	  // var2LabelStyleField
	  // 
	  this.var2LabelStyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.var2LabelStyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.var2LabelStyleField.Items = new object[0];
	  this.var2LabelStyleField.Location = new System.Drawing.Point(212, 157);
	  this.var2LabelStyleField.Name = "var2LabelStyleField";
	  this.var2LabelStyleField.SelectedIndex = -1;
	  this.var2LabelStyleField.SelectionOnly = true;
	  this.var2LabelStyleField.Size = new System.Drawing.Size(200, 21);
	  this.var2LabelStyleField.TabIndex = 14;
	  // 
	  // lineStyleField
	  // 
	  this.lineStyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.lineStyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.lineStyleField.Items = new object[0];
	  this.lineStyleField.Location = new System.Drawing.Point(212, 130);
	  this.lineStyleField.Name = "lineStyleField";
	  this.lineStyleField.SelectedIndex = -1;
	  this.lineStyleField.SelectionOnly = true;
	  this.lineStyleField.Size = new System.Drawing.Size(88, 21);
	  this.lineStyleField.TabIndex = 12;
	  // 
	  // gridStyleField
	  // 
	  this.gridStyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.gridStyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.gridStyleField.Items = new object[0];
	  this.gridStyleField.Location = new System.Drawing.Point(212, 102);
	  this.gridStyleField.Name = "gridStyleField";
	  this.gridStyleField.SelectedIndex = -1;
	  this.gridStyleField.SelectionOnly = true;
	  this.gridStyleField.Size = new System.Drawing.Size(88, 21);
	  this.gridStyleField.TabIndex = 10;
	  // 
	  // lineLabel
	  // 
	  this.lineLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.lineLabel.Location = new System.Drawing.Point(26, 129);
	  this.lineLabel.Name = "lineLabel";
	  this.lineLabel.Size = new System.Drawing.Size(96, 22);
	  this.lineLabel.TabIndex = 3;
	  this.lineLabel.Text = "Line/Cursor :";
	  this.lineLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
	  // 
	  // gridLabel
	  // 
	  this.gridLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.gridLabel.Location = new System.Drawing.Point(26, 102);
	  this.gridLabel.Name = "gridLabel";
	  this.gridLabel.Size = new System.Drawing.Size(96, 22);
	  this.gridLabel.TabIndex = 2;
	  this.gridLabel.Text = "Grid :";
	  this.gridLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
	  // 
	  // var2Label
	  // 
	  this.var2Label.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.var2Label.Location = new System.Drawing.Point(26, 157);
	  this.var2Label.Name = "var2Label";
	  this.var2Label.Size = new System.Drawing.Size(96, 22);
	  this.var2Label.TabIndex = 4;
	  this.var2Label.Text = "VAR2 Label :";
	  this.var2Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
	  // 
	  // textLabel
	  // 
	  this.textLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.textLabel.Location = new System.Drawing.Point(26, 74);
	  this.textLabel.Name = "textLabel";
	  this.textLabel.Size = new System.Drawing.Size(96, 22);
	  this.textLabel.TabIndex = 1;
	  this.textLabel.Text = "Text :";
	  this.textLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
	  // 
	  // bgLabel
	  // 
	  this.bgLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.bgLabel.Location = new System.Drawing.Point(26, 46);
	  this.bgLabel.Name = "bgLabel";
	  this.bgLabel.Size = new System.Drawing.Size(96, 22);
	  this.bgLabel.TabIndex = 0;
	  this.bgLabel.Text = "Background :";
	  this.bgLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
	  // 
	  // tabPageGraphTraceColor
	  // 
	  this.tabPageGraphTraceColor.Controls.Add(this.traceColorPanel);
	  this.tabPageGraphTraceColor.Location = new System.Drawing.Point(4, 25);
	  this.tabPageGraphTraceColor.Name = "tabPageGraphTraceColor";
	  this.tabPageGraphTraceColor.Size = new System.Drawing.Size(434, 323);
	  this.tabPageGraphTraceColor.TabIndex = 2;
	  this.tabPageGraphTraceColor.Text = "Graph Trace Color";
	  this.tabPageGraphTraceColor.UseVisualStyleBackColor = true;
	  // 
	  // traceColorPanel
	  // 
	  this.traceColorPanel.BackColor = System.Drawing.Color.FloralWhite;
	  this.traceColorPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.traceColorPanel.Controls.Add(this.changeToColorButton);
	  this.traceColorPanel.Controls.Add(this.y8ColorButton);
	  this.traceColorPanel.Controls.Add(this.y4ColorButton);
	  this.traceColorPanel.Controls.Add(this.y6ColorButton);
	  this.traceColorPanel.Controls.Add(this.y2ColorButton);
	  this.traceColorPanel.Controls.Add(this.y7ColorButton);
	  this.traceColorPanel.Controls.Add(this.y3ColorButton);
	  this.traceColorPanel.Controls.Add(this.y5ColorButton);
	  this.traceColorPanel.Controls.Add(this.y1ColorButton);
	  this.traceColorPanel.Controls.Add(this.y8StyleField);
	  this.traceColorPanel.Controls.Add(this.y7StyleField);
	  this.traceColorPanel.Controls.Add(this.y6StyleField);
	  this.traceColorPanel.Controls.Add(this.y5StyleField);
	  this.traceColorPanel.Controls.Add(this.y4StyleField);
	  this.traceColorPanel.Controls.Add(this.y3StyleField);
	  this.traceColorPanel.Controls.Add(this.y2StyleField);
	  this.traceColorPanel.Controls.Add(this.y1StyleField);
	  this.traceColorPanel.Controls.Add(this.label1);
	  this.traceColorPanel.Controls.Add(this.y8ThickField);
	  this.traceColorPanel.Controls.Add(this.y7ThickField);
	  this.traceColorPanel.Controls.Add(this.y6ThickField);
	  this.traceColorPanel.Controls.Add(this.y5ThickField);
	  this.traceColorPanel.Controls.Add(this.y4ThickField);
	  this.traceColorPanel.Controls.Add(this.y3ThickField);
	  this.traceColorPanel.Controls.Add(this.y2ThickField);
	  this.traceColorPanel.Controls.Add(this.y1ThickField);
	  this.traceColorPanel.Controls.Add(this.changeColorCheckbox);
	  this.traceColorPanel.Controls.Add(this.y8VisibleCheck);
	  this.traceColorPanel.Controls.Add(this.y7VisibleCheck);
	  this.traceColorPanel.Controls.Add(this.y6VisibleCheck);
	  this.traceColorPanel.Controls.Add(this.y5VisibleCheck);
	  this.traceColorPanel.Controls.Add(this.y4VisibleCheck);
	  this.traceColorPanel.Controls.Add(this.y3VisibleCheck);
	  this.traceColorPanel.Controls.Add(this.y2VisibleCheck);
	  this.traceColorPanel.Controls.Add(this.thicknessLabel);
	  this.traceColorPanel.Controls.Add(this.colorLabel);
	  this.traceColorPanel.Controls.Add(this.visibleLabel);
	  this.traceColorPanel.Controls.Add(this.label2);
	  this.traceColorPanel.Controls.Add(this.y1VisibleCheck);
	  this.traceColorPanel.Controls.Add(this.label3);
	  this.traceColorPanel.Controls.Add(this.y8Label);
	  this.traceColorPanel.Controls.Add(this.y7Label);
	  this.traceColorPanel.Controls.Add(this.y6Label);
	  this.traceColorPanel.Controls.Add(this.y5Label);
	  this.traceColorPanel.Controls.Add(this.y4Label);
	  this.traceColorPanel.Controls.Add(this.y3Label);
	  this.traceColorPanel.Controls.Add(this.y2Label);
	  this.traceColorPanel.Controls.Add(this.y1Label);
	  this.traceColorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
	  this.traceColorPanel.Location = new System.Drawing.Point(0, 0);
	  this.traceColorPanel.Name = "traceColorPanel";
	  this.traceColorPanel.Size = new System.Drawing.Size(434, 323);
	  this.traceColorPanel.TabIndex = 205;
	  // 
	  // changeToColorButton
	  // 
	  this.changeToColorButton.BackColor = System.Drawing.Color.White;
	  this.changeToColorButton.Location = new System.Drawing.Point(313, 286);
	  this.changeToColorButton.Name = "changeToColorButton";
	  this.changeToColorButton.Size = new System.Drawing.Size(40, 22);
	  this.changeToColorButton.TabIndex = 44;
	  this.changeToColorButton.UseVisualStyleBackColor = false;
	  this.changeToColorButton.Click += new System.EventHandler(this.changeToColorButton_Click);
	  // 
	  // y8ColorButton
	  // 
	  this.y8ColorButton.BackColor = System.Drawing.Color.White;
	  this.y8ColorButton.Location = new System.Drawing.Point(144, 244);
	  this.y8ColorButton.Name = "y8ColorButton";
	  this.y8ColorButton.Size = new System.Drawing.Size(40, 22);
	  this.y8ColorButton.TabIndex = 40;
	  this.y8ColorButton.UseVisualStyleBackColor = false;
	  this.y8ColorButton.Click += new System.EventHandler(this.y8ColorButton_Click);
	  // 
	  // y4ColorButton
	  // 
	  this.y4ColorButton.BackColor = System.Drawing.Color.White;
	  this.y4ColorButton.Location = new System.Drawing.Point(144, 126);
	  this.y4ColorButton.Name = "y4ColorButton";
	  this.y4ColorButton.Size = new System.Drawing.Size(40, 22);
	  this.y4ColorButton.TabIndex = 24;
	  this.y4ColorButton.UseVisualStyleBackColor = false;
	  this.y4ColorButton.Click += new System.EventHandler(this.y4ColorButton_Click);
	  // 
	  // y6ColorButton
	  // 
	  this.y6ColorButton.BackColor = System.Drawing.Color.White;
	  this.y6ColorButton.Location = new System.Drawing.Point(144, 185);
	  this.y6ColorButton.Name = "y6ColorButton";
	  this.y6ColorButton.Size = new System.Drawing.Size(40, 22);
	  this.y6ColorButton.TabIndex = 32;
	  this.y6ColorButton.UseVisualStyleBackColor = false;
	  this.y6ColorButton.Click += new System.EventHandler(this.y6ColorButton_Click);
	  // 
	  // y2ColorButton
	  // 
	  this.y2ColorButton.BackColor = System.Drawing.Color.White;
	  this.y2ColorButton.Location = new System.Drawing.Point(144, 67);
	  this.y2ColorButton.Name = "y2ColorButton";
	  this.y2ColorButton.Size = new System.Drawing.Size(40, 22);
	  this.y2ColorButton.TabIndex = 16;
	  this.y2ColorButton.UseVisualStyleBackColor = false;
	  this.y2ColorButton.Click += new System.EventHandler(this.y2ColorButton_Click);
	  // 
	  // y7ColorButton
	  // 
	  this.y7ColorButton.BackColor = System.Drawing.Color.White;
	  this.y7ColorButton.Location = new System.Drawing.Point(144, 215);
	  this.y7ColorButton.Name = "y7ColorButton";
	  this.y7ColorButton.Size = new System.Drawing.Size(40, 22);
	  this.y7ColorButton.TabIndex = 36;
	  this.y7ColorButton.UseVisualStyleBackColor = false;
	  this.y7ColorButton.Click += new System.EventHandler(this.y7ColorButton_Click);
	  // 
	  // y3ColorButton
	  // 
	  this.y3ColorButton.BackColor = System.Drawing.Color.White;
	  this.y3ColorButton.Location = new System.Drawing.Point(144, 97);
	  this.y3ColorButton.Name = "y3ColorButton";
	  this.y3ColorButton.Size = new System.Drawing.Size(40, 22);
	  this.y3ColorButton.TabIndex = 20;
	  this.y3ColorButton.UseVisualStyleBackColor = false;
	  this.y3ColorButton.Click += new System.EventHandler(this.y3ColorButton_Click);
	  // 
	  // y5ColorButton
	  // 
	  this.y5ColorButton.BackColor = System.Drawing.Color.White;
	  this.y5ColorButton.Location = new System.Drawing.Point(144, 156);
	  this.y5ColorButton.Name = "y5ColorButton";
	  this.y5ColorButton.Size = new System.Drawing.Size(40, 22);
	  this.y5ColorButton.TabIndex = 28;
	  this.y5ColorButton.UseVisualStyleBackColor = false;
	  this.y5ColorButton.Click += new System.EventHandler(this.y5ColorButton_Click);
	  // 
	  // y1ColorButton
	  // 
	  this.y1ColorButton.BackColor = System.Drawing.Color.White;
	  this.y1ColorButton.Location = new System.Drawing.Point(144, 38);
	  this.y1ColorButton.Name = "y1ColorButton";
	  this.y1ColorButton.Size = new System.Drawing.Size(40, 22);
	  this.y1ColorButton.TabIndex = 12;
	  this.y1ColorButton.UseVisualStyleBackColor = false;
	  this.y1ColorButton.Click += new System.EventHandler(this.y1ColorButton_Click);
	  // 
	  // y8StyleField
	  // 
	  this.y8StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y8StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y8StyleField.Items = new object[0];
	  this.y8StyleField.Location = new System.Drawing.Point(216, 245);
	  this.y8StyleField.Name = "y8StyleField";
	  this.y8StyleField.SelectedIndex = -1;
	  this.y8StyleField.SelectionOnly = true;
	  this.y8StyleField.Size = new System.Drawing.Size(70, 21);
	  this.y8StyleField.TabIndex = 41;
	  // 
	  // y7StyleField
	  // 
	  this.y7StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y7StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y7StyleField.Items = new object[0];
	  this.y7StyleField.Location = new System.Drawing.Point(216, 215);
	  this.y7StyleField.Name = "y7StyleField";
	  this.y7StyleField.SelectedIndex = -1;
	  this.y7StyleField.SelectionOnly = true;
	  this.y7StyleField.Size = new System.Drawing.Size(70, 21);
	  this.y7StyleField.TabIndex = 37;
	  // 
	  // y6StyleField
	  // 
	  this.y6StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y6StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y6StyleField.Items = new object[0];
	  this.y6StyleField.Location = new System.Drawing.Point(216, 186);
	  this.y6StyleField.Name = "y6StyleField";
	  this.y6StyleField.SelectedIndex = -1;
	  this.y6StyleField.SelectionOnly = true;
	  this.y6StyleField.Size = new System.Drawing.Size(70, 21);
	  this.y6StyleField.TabIndex = 33;
	  // 
	  // y5StyleField
	  // 
	  this.y5StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y5StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y5StyleField.Items = new object[0];
	  this.y5StyleField.Location = new System.Drawing.Point(216, 156);
	  this.y5StyleField.Name = "y5StyleField";
	  this.y5StyleField.SelectedIndex = -1;
	  this.y5StyleField.SelectionOnly = true;
	  this.y5StyleField.Size = new System.Drawing.Size(70, 21);
	  this.y5StyleField.TabIndex = 29;
	  // 
	  // y4StyleField
	  // 
	  this.y4StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y4StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y4StyleField.Items = new object[0];
	  this.y4StyleField.Location = new System.Drawing.Point(216, 126);
	  this.y4StyleField.Name = "y4StyleField";
	  this.y4StyleField.SelectedIndex = -1;
	  this.y4StyleField.SelectionOnly = true;
	  this.y4StyleField.Size = new System.Drawing.Size(70, 21);
	  this.y4StyleField.TabIndex = 25;
	  // 
	  // y3StyleField
	  // 
	  this.y3StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y3StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y3StyleField.Items = new object[0];
	  this.y3StyleField.Location = new System.Drawing.Point(216, 97);
	  this.y3StyleField.Name = "y3StyleField";
	  this.y3StyleField.SelectedIndex = -1;
	  this.y3StyleField.SelectionOnly = true;
	  this.y3StyleField.Size = new System.Drawing.Size(70, 21);
	  this.y3StyleField.TabIndex = 21;
	  // 
	  // y2StyleField
	  // 
	  this.y2StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y2StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y2StyleField.Items = new object[0];
	  this.y2StyleField.Location = new System.Drawing.Point(216, 67);
	  this.y2StyleField.Name = "y2StyleField";
	  this.y2StyleField.SelectedIndex = -1;
	  this.y2StyleField.SelectionOnly = true;
	  this.y2StyleField.Size = new System.Drawing.Size(70, 21);
	  this.y2StyleField.TabIndex = 17;
	  // 
	  // y1StyleField
	  // 
	  this.y1StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y1StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y1StyleField.Items = new object[0];
	  this.y1StyleField.Location = new System.Drawing.Point(216, 38);
	  this.y1StyleField.Name = "y1StyleField";
	  this.y1StyleField.SelectedIndex = -1;
	  this.y1StyleField.SelectionOnly = true;
	  this.y1StyleField.Size = new System.Drawing.Size(70, 21);
	  this.y1StyleField.TabIndex = 13;
	  // 
	  // label1
	  // 
	  this.label1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.label1.Location = new System.Drawing.Point(228, 16);
	  this.label1.Name = "label1";
	  this.label1.Size = new System.Drawing.Size(46, 18);
	  this.label1.TabIndex = 92;
	  this.label1.Text = "Style";
	  // 
	  // y8ThickField
	  // 
	  this.y8ThickField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y8ThickField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y8ThickField.Items = new object[0];
	  this.y8ThickField.Location = new System.Drawing.Point(313, 245);
	  this.y8ThickField.Name = "y8ThickField";
	  this.y8ThickField.SelectedIndex = -1;
	  this.y8ThickField.SelectionOnly = true;
	  this.y8ThickField.Size = new System.Drawing.Size(68, 21);
	  this.y8ThickField.TabIndex = 42;
	  // 
	  // y7ThickField
	  // 
	  this.y7ThickField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y7ThickField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y7ThickField.Items = new object[0];
	  this.y7ThickField.Location = new System.Drawing.Point(313, 215);
	  this.y7ThickField.Name = "y7ThickField";
	  this.y7ThickField.SelectedIndex = -1;
	  this.y7ThickField.SelectionOnly = true;
	  this.y7ThickField.Size = new System.Drawing.Size(68, 21);
	  this.y7ThickField.TabIndex = 38;
	  // 
	  // y6ThickField
	  // 
	  this.y6ThickField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y6ThickField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y6ThickField.Items = new object[0];
	  this.y6ThickField.Location = new System.Drawing.Point(313, 186);
	  this.y6ThickField.Name = "y6ThickField";
	  this.y6ThickField.SelectedIndex = -1;
	  this.y6ThickField.SelectionOnly = true;
	  this.y6ThickField.Size = new System.Drawing.Size(68, 21);
	  this.y6ThickField.TabIndex = 34;
	  // 
	  // y5ThickField
	  // 
	  this.y5ThickField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y5ThickField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y5ThickField.Items = new object[0];
	  this.y5ThickField.Location = new System.Drawing.Point(313, 156);
	  this.y5ThickField.Name = "y5ThickField";
	  this.y5ThickField.SelectedIndex = -1;
	  this.y5ThickField.SelectionOnly = true;
	  this.y5ThickField.Size = new System.Drawing.Size(68, 21);
	  this.y5ThickField.TabIndex = 30;
	  // 
	  // y4ThickField
	  // 
	  this.y4ThickField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y4ThickField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y4ThickField.Items = new object[0];
	  this.y4ThickField.Location = new System.Drawing.Point(313, 126);
	  this.y4ThickField.Name = "y4ThickField";
	  this.y4ThickField.SelectedIndex = -1;
	  this.y4ThickField.SelectionOnly = true;
	  this.y4ThickField.Size = new System.Drawing.Size(68, 21);
	  this.y4ThickField.TabIndex = 26;
	  // 
	  // y3ThickField
	  // 
	  this.y3ThickField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y3ThickField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y3ThickField.Items = new object[0];
	  this.y3ThickField.Location = new System.Drawing.Point(313, 97);
	  this.y3ThickField.Name = "y3ThickField";
	  this.y3ThickField.SelectedIndex = -1;
	  this.y3ThickField.SelectionOnly = true;
	  this.y3ThickField.Size = new System.Drawing.Size(68, 21);
	  this.y3ThickField.TabIndex = 22;
	  // 
	  // y2ThickField
	  // 
	  this.y2ThickField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y2ThickField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y2ThickField.Items = new object[0];
	  this.y2ThickField.Location = new System.Drawing.Point(313, 67);
	  this.y2ThickField.Name = "y2ThickField";
	  this.y2ThickField.SelectedIndex = -1;
	  this.y2ThickField.SelectionOnly = true;
	  this.y2ThickField.Size = new System.Drawing.Size(68, 21);
	  this.y2ThickField.TabIndex = 18;
	  // 
	  // y1ThickField
	  // 
	  this.y1ThickField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.y1ThickField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y1ThickField.Items = new object[0];
	  this.y1ThickField.Location = new System.Drawing.Point(313, 38);
	  this.y1ThickField.Name = "y1ThickField";
	  this.y1ThickField.SelectedIndex = -1;
	  this.y1ThickField.SelectionOnly = true;
	  this.y1ThickField.Size = new System.Drawing.Size(68, 21);
	  this.y1ThickField.TabIndex = 14;
	  // 
	  // changeColorCheckbox
	  // 
	  this.changeColorCheckbox.Location = new System.Drawing.Point(270, 288);
	  this.changeColorCheckbox.Name = "changeColorCheckbox";
	  this.changeColorCheckbox.Size = new System.Drawing.Size(16, 18);
	  this.changeColorCheckbox.TabIndex = 43;
	  this.changeColorCheckbox.Click += new System.EventHandler(this.changeColorCheckBox_CheckedChanged);
	  // 
	  // y8VisibleCheck
	  // 
	  this.y8VisibleCheck.Location = new System.Drawing.Point(88, 245);
	  this.y8VisibleCheck.Name = "y8VisibleCheck";
	  this.y8VisibleCheck.Size = new System.Drawing.Size(16, 18);
	  this.y8VisibleCheck.TabIndex = 39;
	  this.y8VisibleCheck.CheckedChanged += new System.EventHandler(this.y8VisibleCheck_CheckedChanged);
	  // 
	  // y7VisibleCheck
	  // 
	  this.y7VisibleCheck.Location = new System.Drawing.Point(88, 215);
	  this.y7VisibleCheck.Name = "y7VisibleCheck";
	  this.y7VisibleCheck.Size = new System.Drawing.Size(16, 18);
	  this.y7VisibleCheck.TabIndex = 35;
	  this.y7VisibleCheck.CheckedChanged += new System.EventHandler(this.y7VisibleCheck_CheckedChanged);
	  // 
	  // y6VisibleCheck
	  // 
	  this.y6VisibleCheck.Location = new System.Drawing.Point(88, 186);
	  this.y6VisibleCheck.Name = "y6VisibleCheck";
	  this.y6VisibleCheck.Size = new System.Drawing.Size(16, 18);
	  this.y6VisibleCheck.TabIndex = 31;
	  this.y6VisibleCheck.CheckedChanged += new System.EventHandler(this.y6VisibleCheck_CheckedChanged);
	  // 
	  // y5VisibleCheck
	  // 
	  this.y5VisibleCheck.Location = new System.Drawing.Point(88, 156);
	  this.y5VisibleCheck.Name = "y5VisibleCheck";
	  this.y5VisibleCheck.Size = new System.Drawing.Size(16, 18);
	  this.y5VisibleCheck.TabIndex = 27;
	  this.y5VisibleCheck.CheckedChanged += new System.EventHandler(this.y5VisibleCheck_CheckedChanged);
	  // 
	  // y4VisibleCheck
	  // 
	  this.y4VisibleCheck.Location = new System.Drawing.Point(88, 126);
	  this.y4VisibleCheck.Name = "y4VisibleCheck";
	  this.y4VisibleCheck.Size = new System.Drawing.Size(16, 18);
	  this.y4VisibleCheck.TabIndex = 23;
	  this.y4VisibleCheck.CheckedChanged += new System.EventHandler(this.y4VisibleCheck_CheckedChanged);
	  // 
	  // y3VisibleCheck
	  // 
	  this.y3VisibleCheck.Location = new System.Drawing.Point(88, 97);
	  this.y3VisibleCheck.Name = "y3VisibleCheck";
	  this.y3VisibleCheck.Size = new System.Drawing.Size(16, 18);
	  this.y3VisibleCheck.TabIndex = 19;
	  this.y3VisibleCheck.CheckedChanged += new System.EventHandler(this.y3VisibleCheck_CheckedChanged);
	  // 
	  // y2VisibleCheck
	  // 
	  this.y2VisibleCheck.Location = new System.Drawing.Point(88, 67);
	  this.y2VisibleCheck.Name = "y2VisibleCheck";
	  this.y2VisibleCheck.Size = new System.Drawing.Size(16, 18);
	  this.y2VisibleCheck.TabIndex = 15;
	  this.y2VisibleCheck.CheckedChanged += new System.EventHandler(this.y2VisibleCheck_CheckedChanged);
	  // 
	  // thicknessLabel
	  // 
	  this.thicknessLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.thicknessLabel.Location = new System.Drawing.Point(310, 16);
	  this.thicknessLabel.Name = "thicknessLabel";
	  this.thicknessLabel.Size = new System.Drawing.Size(72, 18);
	  this.thicknessLabel.TabIndex = 54;
	  this.thicknessLabel.Text = "Thickness";
	  // 
	  // colorLabel
	  // 
	  this.colorLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.colorLabel.Location = new System.Drawing.Point(146, 16);
	  this.colorLabel.Name = "colorLabel";
	  this.colorLabel.Size = new System.Drawing.Size(56, 18);
	  this.colorLabel.TabIndex = 53;
	  this.colorLabel.Text = "Color";
	  // 
	  // visibleLabel
	  // 
	  this.visibleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.visibleLabel.Location = new System.Drawing.Point(72, 16);
	  this.visibleLabel.Name = "visibleLabel";
	  this.visibleLabel.Size = new System.Drawing.Size(56, 18);
	  this.visibleLabel.TabIndex = 52;
	  this.visibleLabel.Text = "Visible";
	  // 
	  // label2
	  // 
	  this.label2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.label2.Location = new System.Drawing.Point(32, 281);
	  this.label2.Name = "label2";
	  this.label2.Size = new System.Drawing.Size(170, 32);
	  this.label2.TabIndex = 48;
	  this.label2.Text = "Change Line Color with Append Measurement :";
	  this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // y1VisibleCheck
	  // 
	  this.y1VisibleCheck.Location = new System.Drawing.Point(88, 38);
	  this.y1VisibleCheck.Name = "y1VisibleCheck";
	  this.y1VisibleCheck.Size = new System.Drawing.Size(16, 18);
	  this.y1VisibleCheck.TabIndex = 11;
	  this.y1VisibleCheck.CheckedChanged += new System.EventHandler(this.y1VisibleCheck_CheckedChanged);
	  // 
	  // label3
	  // 
	  this.label3.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.label3.Location = new System.Drawing.Point(214, 287);
	  this.label3.Name = "label3";
	  this.label3.Size = new System.Drawing.Size(60, 18);
	  this.label3.TabIndex = 48;
	  this.label3.Text = "Enable";
	  this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // y8Label
	  // 
	  this.y8Label.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y8Label.Location = new System.Drawing.Point(32, 245);
	  this.y8Label.Name = "y8Label";
	  this.y8Label.Size = new System.Drawing.Size(24, 18);
	  this.y8Label.TabIndex = 48;
	  this.y8Label.Text = "Y8";
	  this.y8Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	  // 
	  // y7Label
	  // 
	  this.y7Label.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y7Label.Location = new System.Drawing.Point(32, 215);
	  this.y7Label.Name = "y7Label";
	  this.y7Label.Size = new System.Drawing.Size(24, 18);
	  this.y7Label.TabIndex = 47;
	  this.y7Label.Text = "Y7";
	  this.y7Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	  // 
	  // y6Label
	  // 
	  this.y6Label.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y6Label.Location = new System.Drawing.Point(32, 186);
	  this.y6Label.Name = "y6Label";
	  this.y6Label.Size = new System.Drawing.Size(24, 18);
	  this.y6Label.TabIndex = 46;
	  this.y6Label.Text = "Y6";
	  this.y6Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	  // 
	  // y5Label
	  // 
	  this.y5Label.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y5Label.Location = new System.Drawing.Point(32, 156);
	  this.y5Label.Name = "y5Label";
	  this.y5Label.Size = new System.Drawing.Size(24, 18);
	  this.y5Label.TabIndex = 45;
	  this.y5Label.Text = "Y5";
	  this.y5Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	  // 
	  // y4Label
	  // 
	  this.y4Label.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y4Label.Location = new System.Drawing.Point(32, 126);
	  this.y4Label.Name = "y4Label";
	  this.y4Label.Size = new System.Drawing.Size(24, 18);
	  this.y4Label.TabIndex = 44;
	  this.y4Label.Text = "Y4";
	  this.y4Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	  // 
	  // y3Label
	  // 
	  this.y3Label.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y3Label.Location = new System.Drawing.Point(32, 97);
	  this.y3Label.Name = "y3Label";
	  this.y3Label.Size = new System.Drawing.Size(24, 18);
	  this.y3Label.TabIndex = 43;
	  this.y3Label.Text = "Y3";
	  this.y3Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	  // 
	  // y2Label
	  // 
	  this.y2Label.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y2Label.Location = new System.Drawing.Point(32, 67);
	  this.y2Label.Name = "y2Label";
	  this.y2Label.Size = new System.Drawing.Size(24, 18);
	  this.y2Label.TabIndex = 42;
	  this.y2Label.Text = "Y2";
	  this.y2Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	  // 
	  // y1Label
	  // 
	  this.y1Label.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.y1Label.Location = new System.Drawing.Point(32, 38);
	  this.y1Label.Name = "y1Label";
	  this.y1Label.Size = new System.Drawing.Size(24, 18);
	  this.y1Label.TabIndex = 41;
	  this.y1Label.Text = "Y1";
	  this.y1Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	  // 
	  // tabPageFormat
	  // 
	  this.tabPageFormat.Controls.Add(this.scalePanel);
	  this.tabPageFormat.Location = new System.Drawing.Point(4, 25);
	  this.tabPageFormat.Name = "tabPageFormat";
	  this.tabPageFormat.Size = new System.Drawing.Size(434, 323);
	  this.tabPageFormat.TabIndex = 3;
	  this.tabPageFormat.Text = "Format";
	  this.tabPageFormat.UseVisualStyleBackColor = true;
	  // 
	  // scalePanel
	  // 
	  this.scalePanel.BackColor = System.Drawing.Color.FloralWhite;
	  this.scalePanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.scalePanel.Controls.Add(this.label11);
	  this.scalePanel.Controls.Add(this.panel3);
	  this.scalePanel.Controls.Add(this.panel2);
	  this.scalePanel.Controls.Add(this.panel1);
	  this.scalePanel.Controls.Add(this.panel4);
	  this.scalePanel.Controls.Add(this.label5);
	  this.scalePanel.Controls.Add(this.label8);
	  this.scalePanel.Controls.Add(this.label7);
	  this.scalePanel.Controls.Add(this.label9);
	  this.scalePanel.Controls.Add(this.label6);
	  this.scalePanel.Controls.Add(this.label4);
	  this.scalePanel.Controls.Add(this.decadeCountToSuppressTickLatterLabel);
	  this.scalePanel.Controls.Add(this.decadeCountToSuppressTickField);
	  this.scalePanel.Controls.Add(this.decadeCountToSuppressTickFormerLabel);
	  this.scalePanel.Dock = System.Windows.Forms.DockStyle.Fill;
	  this.scalePanel.Location = new System.Drawing.Point(0, 0);
	  this.scalePanel.Name = "scalePanel";
	  this.scalePanel.Size = new System.Drawing.Size(434, 323);
	  this.scalePanel.TabIndex = 206;
	  // 
	  // label11
	  // 
	  this.label11.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.label11.Location = new System.Drawing.Point(29, 58);
	  this.label11.Name = "label11";
	  this.label11.Size = new System.Drawing.Size(137, 22);
	  this.label11.TabIndex = 42;
	  this.label11.Text = "Grid Rule (Linear) :";
	  this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // panel3
	  // 
	  this.panel3.Controls.Add(this.interceptSciRadioButton);
	  this.panel3.Controls.Add(this.interceptEngRadioButton);
	  this.panel3.Controls.Add(this.interceptDigitsField);
	  this.panel3.Location = new System.Drawing.Point(166, 268);
	  this.panel3.Margin = new System.Windows.Forms.Padding(0);
	  this.panel3.Name = "panel3";
	  this.panel3.Size = new System.Drawing.Size(212, 54);
	  this.panel3.TabIndex = 39;
	  // 
	  // interceptSciRadioButton
	  // 
	  this.interceptSciRadioButton.AutoSize = true;
	  this.interceptSciRadioButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
	  this.interceptSciRadioButton.Location = new System.Drawing.Point(6, 27);
	  this.interceptSciRadioButton.Name = "interceptSciRadioButton";
	  this.interceptSciRadioButton.Size = new System.Drawing.Size(84, 20);
	  this.interceptSciRadioButton.TabIndex = 37;
	  this.interceptSciRadioButton.TabStop = true;
	  this.interceptSciRadioButton.Text = "Scientific";
	  this.interceptSciRadioButton.UseVisualStyleBackColor = true;
	  this.interceptSciRadioButton.CheckedChanged += new System.EventHandler(this.interceptSciRadioButton_CheckedChanged);
	  // 
	  // interceptEngRadioButton
	  // 
	  this.interceptEngRadioButton.AutoSize = true;
	  this.interceptEngRadioButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
	  this.interceptEngRadioButton.Location = new System.Drawing.Point(6, 3);
	  this.interceptEngRadioButton.Name = "interceptEngRadioButton";
	  this.interceptEngRadioButton.Size = new System.Drawing.Size(101, 20);
	  this.interceptEngRadioButton.TabIndex = 36;
	  this.interceptEngRadioButton.TabStop = true;
	  this.interceptEngRadioButton.Text = "Engineering";
	  this.interceptEngRadioButton.UseVisualStyleBackColor = true;
	  this.interceptEngRadioButton.CheckedChanged += new System.EventHandler(this.interceptEngRadioButton_CheckedChanged);
	  // 
	  // interceptDigitsField
	  // 
	  this.interceptDigitsField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.interceptDigitsField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.interceptDigitsField.Location = new System.Drawing.Point(144, 3);
	  this.interceptDigitsField.Name = "interceptDigitsField";
	  this.interceptDigitsField.PasswordChar = '\0';
	  this.interceptDigitsField.ReadOnly = false;
	  this.interceptDigitsField.Size = new System.Drawing.Size(56, 22);
	  this.interceptDigitsField.TabIndex = 38;
	  this.interceptDigitsField.ToggledNumericKeyPadButton = false;
	  // 
	  // panel2
	  // 
	  this.panel2.Controls.Add(this.markerSciRadioButton);
	  this.panel2.Controls.Add(this.markerEngRadioButton);
	  this.panel2.Controls.Add(this.markerDigitsField);
	  this.panel2.Location = new System.Drawing.Point(166, 206);
	  this.panel2.Margin = new System.Windows.Forms.Padding(0);
	  this.panel2.Name = "panel2";
	  this.panel2.Size = new System.Drawing.Size(212, 54);
	  this.panel2.TabIndex = 38;
	  // 
	  // markerSciRadioButton
	  // 
	  this.markerSciRadioButton.AutoSize = true;
	  this.markerSciRadioButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
	  this.markerSciRadioButton.Location = new System.Drawing.Point(6, 27);
	  this.markerSciRadioButton.Name = "markerSciRadioButton";
	  this.markerSciRadioButton.Size = new System.Drawing.Size(84, 20);
	  this.markerSciRadioButton.TabIndex = 37;
	  this.markerSciRadioButton.TabStop = true;
	  this.markerSciRadioButton.Text = "Scientific";
	  this.markerSciRadioButton.UseVisualStyleBackColor = true;
	  this.markerSciRadioButton.CheckedChanged += new System.EventHandler(this.markerSciRadioButton_CheckedChanged);
	  // 
	  // markerEngRadioButton
	  // 
	  this.markerEngRadioButton.AutoSize = true;
	  this.markerEngRadioButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
	  this.markerEngRadioButton.Location = new System.Drawing.Point(6, 3);
	  this.markerEngRadioButton.Name = "markerEngRadioButton";
	  this.markerEngRadioButton.Size = new System.Drawing.Size(101, 20);
	  this.markerEngRadioButton.TabIndex = 36;
	  this.markerEngRadioButton.TabStop = true;
	  this.markerEngRadioButton.Text = "Engineering";
	  this.markerEngRadioButton.UseVisualStyleBackColor = true;
	  this.markerEngRadioButton.CheckedChanged += new System.EventHandler(this.markerEngRadioButton_CheckedChanged);
	  // 
	  // markerDigitsField
	  // 
	  this.markerDigitsField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.markerDigitsField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.markerDigitsField.Location = new System.Drawing.Point(144, 3);
	  this.markerDigitsField.Name = "markerDigitsField";
	  this.markerDigitsField.PasswordChar = '\0';
	  this.markerDigitsField.ReadOnly = false;
	  this.markerDigitsField.Size = new System.Drawing.Size(56, 22);
	  this.markerDigitsField.TabIndex = 38;
	  this.markerDigitsField.ToggledNumericKeyPadButton = false;
	  // 
	  // panel1
	  // 
	  this.panel1.Controls.Add(this.cursorDigitsField);
	  this.panel1.Controls.Add(this.cursorSciRadioButton);
	  this.panel1.Controls.Add(this.cursorEngRadioButton);
	  this.panel1.Location = new System.Drawing.Point(166, 145);
	  this.panel1.Margin = new System.Windows.Forms.Padding(0);
	  this.panel1.Name = "panel1";
	  this.panel1.Size = new System.Drawing.Size(212, 54);
	  this.panel1.TabIndex = 37;
	  // 
	  // cursorDigitsField
	  // 
	  this.cursorDigitsField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.cursorDigitsField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.cursorDigitsField.Location = new System.Drawing.Point(144, 3);
	  this.cursorDigitsField.Name = "cursorDigitsField";
	  this.cursorDigitsField.PasswordChar = '\0';
	  this.cursorDigitsField.ReadOnly = false;
	  this.cursorDigitsField.Size = new System.Drawing.Size(56, 22);
	  this.cursorDigitsField.TabIndex = 38;
	  this.cursorDigitsField.ToggledNumericKeyPadButton = false;
	  // 
	  // cursorSciRadioButton
	  // 
	  this.cursorSciRadioButton.AutoSize = true;
	  this.cursorSciRadioButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
	  this.cursorSciRadioButton.Location = new System.Drawing.Point(6, 27);
	  this.cursorSciRadioButton.Name = "cursorSciRadioButton";
	  this.cursorSciRadioButton.Size = new System.Drawing.Size(84, 20);
	  this.cursorSciRadioButton.TabIndex = 37;
	  this.cursorSciRadioButton.TabStop = true;
	  this.cursorSciRadioButton.Text = "Scientific";
	  this.cursorSciRadioButton.UseVisualStyleBackColor = true;
	  this.cursorSciRadioButton.CheckedChanged += new System.EventHandler(this.cursorSciRadioButton_CheckedChanged);
	  // 
	  // cursorEngRadioButton
	  // 
	  this.cursorEngRadioButton.AutoSize = true;
	  this.cursorEngRadioButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
	  this.cursorEngRadioButton.Location = new System.Drawing.Point(6, 3);
	  this.cursorEngRadioButton.Name = "cursorEngRadioButton";
	  this.cursorEngRadioButton.Size = new System.Drawing.Size(101, 20);
	  this.cursorEngRadioButton.TabIndex = 36;
	  this.cursorEngRadioButton.TabStop = true;
	  this.cursorEngRadioButton.Text = "Engineering";
	  this.cursorEngRadioButton.UseVisualStyleBackColor = true;
	  this.cursorEngRadioButton.CheckedChanged += new System.EventHandler(this.cursorEngRadioButton_CheckedChanged);
	  // 
	  // panel4
	  // 
	  this.panel4.Controls.Add(this.gridFixedRadioButton);
	  this.panel4.Controls.Add(this.gridAutoRadioButton);
	  this.panel4.Location = new System.Drawing.Point(166, 54);
	  this.panel4.Name = "panel4";
	  this.panel4.Size = new System.Drawing.Size(248, 38);
	  this.panel4.TabIndex = 32;
	  // 
	  // gridFixedRadioButton
	  // 
	  this.gridFixedRadioButton.AutoSize = true;
	  this.gridFixedRadioButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
	  this.gridFixedRadioButton.Location = new System.Drawing.Point(107, 7);
	  this.gridFixedRadioButton.Name = "gridFixedRadioButton";
	  this.gridFixedRadioButton.Size = new System.Drawing.Size(115, 20);
	  this.gridFixedRadioButton.TabIndex = 37;
	  this.gridFixedRadioButton.TabStop = true;
	  this.gridFixedRadioButton.Text = "10 Lines Fixed";
	  this.gridFixedRadioButton.UseVisualStyleBackColor = true;
	  this.gridFixedRadioButton.CheckedChanged += new System.EventHandler(this.gridFixedRadioButton_CheckedChanged);
	  // 
	  // gridAutoRadioButton
	  // 
	  this.gridAutoRadioButton.AutoSize = true;
	  this.gridAutoRadioButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
	  this.gridAutoRadioButton.Location = new System.Drawing.Point(6, 7);
	  this.gridAutoRadioButton.Name = "gridAutoRadioButton";
	  this.gridAutoRadioButton.Size = new System.Drawing.Size(58, 20);
	  this.gridAutoRadioButton.TabIndex = 37;
	  this.gridAutoRadioButton.TabStop = true;
	  this.gridAutoRadioButton.Text = "Auto";
	  this.gridAutoRadioButton.UseVisualStyleBackColor = true;
	  this.gridAutoRadioButton.CheckedChanged += new System.EventHandler(this.gridAutoRadioButton_CheckedChanged);
	  // 
	  // label5
	  // 
	  this.label5.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.label5.Location = new System.Drawing.Point(295, 120);
	  this.label5.Name = "label5";
	  this.label5.Size = new System.Drawing.Size(99, 22);
	  this.label5.TabIndex = 4;
	  this.label5.Text = "No. of Digits";
	  this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // label8
	  // 
	  this.label8.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.label8.Location = new System.Drawing.Point(51, 283);
	  this.label8.Name = "label8";
	  this.label8.Size = new System.Drawing.Size(78, 22);
	  this.label8.TabIndex = 4;
	  this.label8.Text = "Intercept";
	  this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // label7
	  // 
	  this.label7.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.label7.Location = new System.Drawing.Point(51, 222);
	  this.label7.Name = "label7";
	  this.label7.Size = new System.Drawing.Size(78, 22);
	  this.label7.TabIndex = 4;
	  this.label7.Text = "Marker";
	  this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // label9
	  // 
	  this.label9.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.label9.Location = new System.Drawing.Point(29, 98);
	  this.label9.Name = "label9";
	  this.label9.Size = new System.Drawing.Size(262, 22);
	  this.label9.TabIndex = 4;
	  this.label9.Text = "Analytic Values' Display Format :";
	  this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // label6
	  // 
	  this.label6.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.label6.Location = new System.Drawing.Point(51, 162);
	  this.label6.Name = "label6";
	  this.label6.Size = new System.Drawing.Size(78, 22);
	  this.label6.TabIndex = 4;
	  this.label6.Text = "Cursor";
	  this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // label4
	  // 
	  this.label4.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.label4.Location = new System.Drawing.Point(187, 120);
	  this.label4.Name = "label4";
	  this.label4.Size = new System.Drawing.Size(78, 22);
	  this.label4.TabIndex = 4;
	  this.label4.Text = "Format";
	  this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // decadeCountToSuppressTickLatterLabel
	  // 
	  this.decadeCountToSuppressTickLatterLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.decadeCountToSuppressTickLatterLabel.Location = new System.Drawing.Point(285, 21);
	  this.decadeCountToSuppressTickLatterLabel.Name = "decadeCountToSuppressTickLatterLabel";
	  this.decadeCountToSuppressTickLatterLabel.Size = new System.Drawing.Size(128, 22);
	  this.decadeCountToSuppressTickLatterLabel.TabIndex = 4;
	  this.decadeCountToSuppressTickLatterLabel.Text = "decades";
	  this.decadeCountToSuppressTickLatterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // decadeCountToSuppressTickField
	  // 
	  this.decadeCountToSuppressTickField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.decadeCountToSuppressTickField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.decadeCountToSuppressTickField.Location = new System.Drawing.Point(221, 21);
	  this.decadeCountToSuppressTickField.Name = "decadeCountToSuppressTickField";
	  this.decadeCountToSuppressTickField.PasswordChar = '\0';
	  this.decadeCountToSuppressTickField.ReadOnly = false;
	  this.decadeCountToSuppressTickField.Size = new System.Drawing.Size(56, 22);
	  this.decadeCountToSuppressTickField.TabIndex = 31;
	  this.decadeCountToSuppressTickField.ToggledNumericKeyPadButton = false;
	  // 
	  // decadeCountToSuppressTickFormerLabel
	  // 
	  this.decadeCountToSuppressTickFormerLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.decadeCountToSuppressTickFormerLabel.Location = new System.Drawing.Point(29, 17);
	  this.decadeCountToSuppressTickFormerLabel.Name = "decadeCountToSuppressTickFormerLabel";
	  this.decadeCountToSuppressTickFormerLabel.Size = new System.Drawing.Size(176, 30);
	  this.decadeCountToSuppressTickFormerLabel.TabIndex = 2;
	  this.decadeCountToSuppressTickFormerLabel.Text = "Maximum decades to show minor ticks:";
	  this.decadeCountToSuppressTickFormerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // tabPageTextSize
	  // 
	  this.tabPageTextSize.Controls.Add(this.textSizePanel);
	  this.tabPageTextSize.Location = new System.Drawing.Point(4, 25);
	  this.tabPageTextSize.Name = "tabPageTextSize";
	  this.tabPageTextSize.Size = new System.Drawing.Size(434, 323);
	  this.tabPageTextSize.TabIndex = 4;
	  this.tabPageTextSize.Text = "Text Size";
	  this.tabPageTextSize.UseVisualStyleBackColor = true;
	  // 
	  // textSizePanel
	  // 
	  this.textSizePanel.BackColor = System.Drawing.Color.FloralWhite;
	  this.textSizePanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.textSizePanel.Controls.Add(this.legendTextPointLabel);
	  this.textSizePanel.Controls.Add(this.scaleTextPointLabel);
	  this.textSizePanel.Controls.Add(this.legendTextPointField);
	  this.textSizePanel.Controls.Add(this.legendTextSizeField);
	  this.textSizePanel.Controls.Add(this.scaleTextPointField);
	  this.textSizePanel.Controls.Add(this.scaleTextSizeField);
	  this.textSizePanel.Controls.Add(this.legendTextSizeLabel);
	  this.textSizePanel.Controls.Add(this.scaleTextSizeLabel);
	  this.textSizePanel.Controls.Add(this.axisTitleTextPointLabel);
	  this.textSizePanel.Controls.Add(this.axisTitleTextPointField);
	  this.textSizePanel.Controls.Add(this.axisTitleTextSizeField);
	  this.textSizePanel.Controls.Add(this.axisTitleTextSizeLabel);
	  this.textSizePanel.Dock = System.Windows.Forms.DockStyle.Fill;
	  this.textSizePanel.Location = new System.Drawing.Point(0, 0);
	  this.textSizePanel.Name = "textSizePanel";
	  this.textSizePanel.Size = new System.Drawing.Size(434, 323);
	  this.textSizePanel.TabIndex = 207;
	  // 
	  // legendTextPointLabel
	  // 
	  this.legendTextPointLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.legendTextPointLabel.Location = new System.Drawing.Point(345, 82);
	  this.legendTextPointLabel.Name = "legendTextPointLabel";
	  this.legendTextPointLabel.Size = new System.Drawing.Size(56, 18);
	  this.legendTextPointLabel.TabIndex = 12;
	  this.legendTextPointLabel.Text = "points";
	  this.legendTextPointLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // scaleTextPointLabel
	  // 
	  this.scaleTextPointLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.scaleTextPointLabel.Location = new System.Drawing.Point(345, 53);
	  this.scaleTextPointLabel.Name = "scaleTextPointLabel";
	  this.scaleTextPointLabel.Size = new System.Drawing.Size(56, 18);
	  this.scaleTextPointLabel.TabIndex = 8;
	  this.scaleTextPointLabel.Text = "points";
	  this.scaleTextPointLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // legendTextPointField
	  // 
	  this.legendTextPointField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.legendTextPointField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.legendTextPointField.Location = new System.Drawing.Point(280, 82);
	  this.legendTextPointField.Name = "legendTextPointField";
	  this.legendTextPointField.PasswordChar = '\0';
	  this.legendTextPointField.ReadOnly = false;
	  this.legendTextPointField.Size = new System.Drawing.Size(52, 24);
	  this.legendTextPointField.TabIndex = 11;
	  this.legendTextPointField.ToggledNumericKeyPadButton = false;
	  // 
	  // legendTextSizeField
	  // 
	  this.legendTextSizeField.BackColor = System.Drawing.Color.FloralWhite;
	  this.legendTextSizeField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.legendTextSizeField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.legendTextSizeField.Items = new object[0];
	  this.legendTextSizeField.Location = new System.Drawing.Point(144, 82);
	  this.legendTextSizeField.Name = "legendTextSizeField";
	  this.legendTextSizeField.SelectedIndex = -1;
	  this.legendTextSizeField.SelectionOnly = false;
	  this.legendTextSizeField.Size = new System.Drawing.Size(120, 24);
	  this.legendTextSizeField.TabIndex = 10;
	  this.legendTextSizeField.ValueChanged += new System.EventHandler(this.LegendTextSizeField_ValueChanged);
	  // 
	  // scaleTextPointField
	  // 
	  this.scaleTextPointField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.scaleTextPointField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.scaleTextPointField.Location = new System.Drawing.Point(280, 53);
	  this.scaleTextPointField.Name = "scaleTextPointField";
	  this.scaleTextPointField.PasswordChar = '\0';
	  this.scaleTextPointField.ReadOnly = false;
	  this.scaleTextPointField.Size = new System.Drawing.Size(52, 24);
	  this.scaleTextPointField.TabIndex = 7;
	  this.scaleTextPointField.ToggledNumericKeyPadButton = false;
	  // 
	  // scaleTextSizeField
	  // 
	  this.scaleTextSizeField.BackColor = System.Drawing.Color.FloralWhite;
	  this.scaleTextSizeField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.scaleTextSizeField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.scaleTextSizeField.Items = new object[0];
	  this.scaleTextSizeField.Location = new System.Drawing.Point(144, 53);
	  this.scaleTextSizeField.Name = "scaleTextSizeField";
	  this.scaleTextSizeField.SelectedIndex = -1;
	  this.scaleTextSizeField.SelectionOnly = false;
	  this.scaleTextSizeField.Size = new System.Drawing.Size(120, 24);
	  this.scaleTextSizeField.TabIndex = 6;
	  this.scaleTextSizeField.ValueChanged += new System.EventHandler(this.ScaleTextSizeField_ValueChanged);
	  // 
	  // legendTextSizeLabel
	  // 
	  this.legendTextSizeLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.legendTextSizeLabel.Location = new System.Drawing.Point(28, 82);
	  this.legendTextSizeLabel.Name = "legendTextSizeLabel";
	  this.legendTextSizeLabel.Size = new System.Drawing.Size(108, 18);
	  this.legendTextSizeLabel.TabIndex = 9;
	  this.legendTextSizeLabel.Text = "Legend :";
	  this.legendTextSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
	  // 
	  // scaleTextSizeLabel
	  // 
	  this.scaleTextSizeLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.scaleTextSizeLabel.Location = new System.Drawing.Point(28, 53);
	  this.scaleTextSizeLabel.Name = "scaleTextSizeLabel";
	  this.scaleTextSizeLabel.Size = new System.Drawing.Size(108, 18);
	  this.scaleTextSizeLabel.TabIndex = 5;
	  this.scaleTextSizeLabel.Text = "Scale :";
	  this.scaleTextSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
	  // 
	  // axisTitleTextPointLabel
	  // 
	  this.axisTitleTextPointLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.axisTitleTextPointLabel.Location = new System.Drawing.Point(345, 23);
	  this.axisTitleTextPointLabel.Name = "axisTitleTextPointLabel";
	  this.axisTitleTextPointLabel.Size = new System.Drawing.Size(56, 18);
	  this.axisTitleTextPointLabel.TabIndex = 4;
	  this.axisTitleTextPointLabel.Text = "points";
	  this.axisTitleTextPointLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // axisTitleTextPointField
	  // 
	  this.axisTitleTextPointField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.axisTitleTextPointField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.axisTitleTextPointField.Location = new System.Drawing.Point(280, 23);
	  this.axisTitleTextPointField.Name = "axisTitleTextPointField";
	  this.axisTitleTextPointField.PasswordChar = '\0';
	  this.axisTitleTextPointField.ReadOnly = false;
	  this.axisTitleTextPointField.Size = new System.Drawing.Size(52, 24);
	  this.axisTitleTextPointField.TabIndex = 3;
	  this.axisTitleTextPointField.ToggledNumericKeyPadButton = false;
	  // 
	  // axisTitleTextSizeField
	  // 
	  this.axisTitleTextSizeField.BackColor = System.Drawing.Color.FloralWhite;
	  this.axisTitleTextSizeField.DrawMode = System.Windows.Forms.DrawMode.Normal;
	  this.axisTitleTextSizeField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.axisTitleTextSizeField.Items = new object[0];
	  this.axisTitleTextSizeField.Location = new System.Drawing.Point(144, 23);
	  this.axisTitleTextSizeField.Name = "axisTitleTextSizeField";
	  this.axisTitleTextSizeField.SelectedIndex = -1;
	  this.axisTitleTextSizeField.SelectionOnly = false;
	  this.axisTitleTextSizeField.Size = new System.Drawing.Size(120, 24);
	  this.axisTitleTextSizeField.TabIndex = 2;
	  this.axisTitleTextSizeField.ValueChanged += new System.EventHandler(this.AxisTitleTextSizeField_ValueChanged);
	  // 
	  // axisTitleTextSizeLabel
	  // 
	  this.axisTitleTextSizeLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.axisTitleTextSizeLabel.Location = new System.Drawing.Point(28, 25);
	  this.axisTitleTextSizeLabel.Name = "axisTitleTextSizeLabel";
	  this.axisTitleTextSizeLabel.Size = new System.Drawing.Size(108, 18);
	  this.axisTitleTextSizeLabel.TabIndex = 1;
	  this.axisTitleTextSizeLabel.Text = "X/Y Axis Title :";
	  this.axisTitleTextSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
	  // 
	  // tabPageEffectiveArea
	  // 
	  this.tabPageEffectiveArea.Controls.Add(this.visibilityPanel);
	  this.tabPageEffectiveArea.Location = new System.Drawing.Point(4, 25);
	  this.tabPageEffectiveArea.Name = "tabPageEffectiveArea";
	  this.tabPageEffectiveArea.Size = new System.Drawing.Size(434, 323);
	  this.tabPageEffectiveArea.TabIndex = 0;
	  this.tabPageEffectiveArea.Text = "Options";
	  this.tabPageEffectiveArea.UseVisualStyleBackColor = true;
	  // 
	  // visibilityPanel
	  // 
	  this.visibilityPanel.BackColor = System.Drawing.Color.FloralWhite;
	  this.visibilityPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.visibilityPanel.Controls.Add(this.verticalMarginCheckbox);
	  this.visibilityPanel.Controls.Add(this.allwaysOnTopCheckbox);
	  this.visibilityPanel.Controls.Add(this.parametersCheckbox);
	  this.visibilityPanel.Controls.Add(this.var2LabelCheckbox);
	  this.visibilityPanel.Controls.Add(this.ticksCheckBox);
	  this.visibilityPanel.Controls.Add(this.setupNameCheckbox);
	  this.visibilityPanel.Controls.Add(this.deviceIdCheckbox);
	  this.visibilityPanel.Controls.Add(this.activeSideIndicatorCheckbox);
	  this.visibilityPanel.Controls.Add(this.logoCheckBox);
	  this.visibilityPanel.Controls.Add(this.addUnitSymbolCheckbox);
	  this.visibilityPanel.Controls.Add(this.markerGuideLineCheckbox);
	  this.visibilityPanel.Controls.Add(this.setupSummaryCheckBox);
	  this.visibilityPanel.Controls.Add(this.scalarCheckBox);
	  this.visibilityPanel.Controls.Add(this.listCheckBox);
	  this.visibilityPanel.Controls.Add(this.gridCheckBox);
	  this.visibilityPanel.Controls.Add(this.graphCheckBox);
	  this.visibilityPanel.Dock = System.Windows.Forms.DockStyle.Fill;
	  this.visibilityPanel.Location = new System.Drawing.Point(0, 0);
	  this.visibilityPanel.Name = "visibilityPanel";
	  this.visibilityPanel.Size = new System.Drawing.Size(434, 323);
	  this.visibilityPanel.TabIndex = 203;
	  // 
	  // verticalMarginCheckbox
	  // 
	  this.verticalMarginCheckbox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.verticalMarginCheckbox.Location = new System.Drawing.Point(29, 290);
	  this.verticalMarginCheckbox.Name = "verticalMarginCheckbox";
	  this.verticalMarginCheckbox.Size = new System.Drawing.Size(259, 22);
	  this.verticalMarginCheckbox.TabIndex = 11;
	  this.verticalMarginCheckbox.Text = "Add Vertical Margin";
	  this.verticalMarginCheckbox.Visible = false;
	  this.verticalMarginCheckbox.CheckedChanged += new System.EventHandler(this.verticalMarginCheckbox_CheckedChanged);
	  // 
	  // allwaysOnTopCheckbox
	  // 
	  this.allwaysOnTopCheckbox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.allwaysOnTopCheckbox.Location = new System.Drawing.Point(29, 207);
	  this.allwaysOnTopCheckbox.Name = "allwaysOnTopCheckbox";
	  this.allwaysOnTopCheckbox.Size = new System.Drawing.Size(170, 20);
	  this.allwaysOnTopCheckbox.TabIndex = 12;
	  this.allwaysOnTopCheckbox.Text = "&Always on Top";
	  this.allwaysOnTopCheckbox.CheckedChanged += new System.EventHandler(this.allwaysOnTopCheckbox_CheckedChanged);
	  // 
	  // parametersCheckbox
	  // 
	  this.parametersCheckbox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.parametersCheckbox.Location = new System.Drawing.Point(251, 179);
	  this.parametersCheckbox.Name = "parametersCheckbox";
	  this.parametersCheckbox.Size = new System.Drawing.Size(163, 22);
	  this.parametersCheckbox.TabIndex = 11;
	  this.parametersCheckbox.Text = "&Parameters";
	  this.parametersCheckbox.CheckedChanged += new System.EventHandler(this.parametersCheckbox_CheckedChanged);
	  // 
	  // var2LabelCheckbox
	  // 
	  this.var2LabelCheckbox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.var2LabelCheckbox.Location = new System.Drawing.Point(29, 124);
	  this.var2LabelCheckbox.Name = "var2LabelCheckbox";
	  this.var2LabelCheckbox.Size = new System.Drawing.Size(202, 22);
	  this.var2LabelCheckbox.TabIndex = 8;
	  this.var2LabelCheckbox.Text = "Secondary Sweep &Labels";
	  this.var2LabelCheckbox.CheckedChanged += new System.EventHandler(this.var2LabelCheckBox_CheckedChanged);
	  // 
	  // ticksCheckBox
	  // 
	  this.ticksCheckBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.ticksCheckBox.Location = new System.Drawing.Point(251, 68);
	  this.ticksCheckBox.Name = "ticksCheckBox";
	  this.ticksCheckBox.Size = new System.Drawing.Size(163, 22);
	  this.ticksCheckBox.TabIndex = 6;
	  this.ticksCheckBox.Text = "All Subscale &Values";
	  this.ticksCheckBox.CheckedChanged += new System.EventHandler(this.ticksCheckBox_CheckedChanged);
	  // 
	  // setupNameCheckbox
	  // 
	  this.setupNameCheckbox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.setupNameCheckbox.Location = new System.Drawing.Point(29, 13);
	  this.setupNameCheckbox.Name = "setupNameCheckbox";
	  this.setupNameCheckbox.Size = new System.Drawing.Size(188, 22);
	  this.setupNameCheckbox.TabIndex = 1;
	  this.setupNameCheckbox.Text = "Setup &Name";
	  this.setupNameCheckbox.CheckedChanged += new System.EventHandler(this.setupNameCheckBox_CheckedChanged);
	  // 
	  // deviceIdCheckbox
	  // 
	  this.deviceIdCheckbox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.deviceIdCheckbox.Location = new System.Drawing.Point(29, 151);
	  this.deviceIdCheckbox.Name = "deviceIdCheckbox";
	  this.deviceIdCheckbox.Size = new System.Drawing.Size(202, 22);
	  this.deviceIdCheckbox.TabIndex = 9;
	  this.deviceIdCheckbox.Text = "&Device ID";
	  this.deviceIdCheckbox.CheckedChanged += new System.EventHandler(this.deviceIdCheckBox_CheckedChanged);
	  // 
	  // activeSideIndicatorCheckbox
	  // 
	  this.activeSideIndicatorCheckbox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.activeSideIndicatorCheckbox.Location = new System.Drawing.Point(29, 68);
	  this.activeSideIndicatorCheckbox.Name = "activeSideIndicatorCheckbox";
	  this.activeSideIndicatorCheckbox.Size = new System.Drawing.Size(202, 22);
	  this.activeSideIndicatorCheckbox.TabIndex = 5;
	  this.activeSideIndicatorCheckbox.Text = "Active Side &Indicator";
	  this.activeSideIndicatorCheckbox.CheckedChanged += new System.EventHandler(this.activeSideIndicatorCheckBox_CheckedChanged);
	  // 
	  // logoCheckBox
	  // 
	  this.logoCheckBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.logoCheckBox.Location = new System.Drawing.Point(252, 13);
	  this.logoCheckBox.Name = "logoCheckBox";
	  this.logoCheckBox.Size = new System.Drawing.Size(169, 22);
	  this.logoCheckBox.TabIndex = 2;
	  this.logoCheckBox.Text = "&Keysight Logo";
	  this.logoCheckBox.CheckedChanged += new System.EventHandler(this.logoCheckBox_CheckedChanged);
	  // 
	  // addUnitSymbolCheckbox
	  // 
	  this.addUnitSymbolCheckbox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.addUnitSymbolCheckbox.Location = new System.Drawing.Point(29, 96);
	  this.addUnitSymbolCheckbox.Name = "addUnitSymbolCheckbox";
	  this.addUnitSymbolCheckbox.Size = new System.Drawing.Size(202, 22);
	  this.addUnitSymbolCheckbox.TabIndex = 7;
	  this.addUnitSymbolCheckbox.Text = "&Unit Symbols";
	  this.addUnitSymbolCheckbox.CheckedChanged += new System.EventHandler(this.addUnitSignCheckBox_CheckedChanged);
	  // 
	  // markerGuideLineCheckbox
	  // 
	  this.markerGuideLineCheckbox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.markerGuideLineCheckbox.Location = new System.Drawing.Point(251, 41);
	  this.markerGuideLineCheckbox.Name = "markerGuideLineCheckbox";
	  this.markerGuideLineCheckbox.Size = new System.Drawing.Size(163, 22);
	  this.markerGuideLineCheckbox.TabIndex = 4;
	  this.markerGuideLineCheckbox.Text = "&Marker Guide Line";
	  this.markerGuideLineCheckbox.CheckedChanged += new System.EventHandler(this.markerGuideLineCheckBox_CheckedChanged);
	  // 
	  // setupSummaryCheckBox
	  // 
	  this.setupSummaryCheckBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.setupSummaryCheckBox.Location = new System.Drawing.Point(29, 179);
	  this.setupSummaryCheckBox.Name = "setupSummaryCheckBox";
	  this.setupSummaryCheckBox.Size = new System.Drawing.Size(188, 22);
	  this.setupSummaryCheckBox.TabIndex = 10;
	  this.setupSummaryCheckBox.Text = "&Setup Summary";
	  this.setupSummaryCheckBox.CheckedChanged += new System.EventHandler(this.setupSummaryCheckBox_CheckedChanged);
	  // 
	  // scalarCheckBox
	  // 
	  this.scalarCheckBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.scalarCheckBox.Location = new System.Drawing.Point(294, 290);
	  this.scalarCheckBox.Name = "scalarCheckBox";
	  this.scalarCheckBox.Size = new System.Drawing.Size(120, 22);
	  this.scalarCheckBox.TabIndex = 5;
	  this.scalarCheckBox.Text = "&Parameters";
	  this.scalarCheckBox.Visible = false;
	  this.scalarCheckBox.CheckedChanged += new System.EventHandler(this.scalarCheckBox_CheckedChanged);
	  // 
	  // listCheckBox
	  // 
	  this.listCheckBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.listCheckBox.Location = new System.Drawing.Point(294, 262);
	  this.listCheckBox.Name = "listCheckBox";
	  this.listCheckBox.Size = new System.Drawing.Size(128, 22);
	  this.listCheckBox.TabIndex = 4;
	  this.listCheckBox.Text = "&List Display";
	  this.listCheckBox.Visible = false;
	  this.listCheckBox.CheckedChanged += new System.EventHandler(this.listCheckBox_CheckedChanged);
	  // 
	  // gridCheckBox
	  // 
	  this.gridCheckBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.gridCheckBox.Location = new System.Drawing.Point(29, 41);
	  this.gridCheckBox.Name = "gridCheckBox";
	  this.gridCheckBox.Size = new System.Drawing.Size(155, 22);
	  this.gridCheckBox.TabIndex = 3;
	  this.gridCheckBox.Text = "&Grid";
	  this.gridCheckBox.CheckedChanged += new System.EventHandler(this.gridCheckBox_CheckedChanged);
	  // 
	  // graphCheckBox
	  // 
	  this.graphCheckBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.graphCheckBox.Location = new System.Drawing.Point(294, 234);
	  this.graphCheckBox.Name = "graphCheckBox";
	  this.graphCheckBox.Size = new System.Drawing.Size(120, 22);
	  this.graphCheckBox.TabIndex = 0;
	  this.graphCheckBox.Text = "&X-Y Graph";
	  this.graphCheckBox.Visible = false;
	  this.graphCheckBox.CheckedChanged += new System.EventHandler(this.graphCheckBox_CheckedChanged);
	  // 
	  // tabPageListPreference
	  // 
	  this.tabPageListPreference.Controls.Add(this.listPanel);
	  this.tabPageListPreference.Location = new System.Drawing.Point(4, 25);
	  this.tabPageListPreference.Name = "tabPageListPreference";
	  this.tabPageListPreference.Size = new System.Drawing.Size(434, 323);
	  this.tabPageListPreference.TabIndex = 5;
	  this.tabPageListPreference.Text = "List";
	  this.tabPageListPreference.UseVisualStyleBackColor = true;
	  // 
	  // listPanel
	  // 
	  this.listPanel.BackColor = System.Drawing.Color.FloralWhite;
	  this.listPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.listPanel.Controls.Add(this.listPreferenceEditUI);
	  this.listPanel.Dock = System.Windows.Forms.DockStyle.Fill;
	  this.listPanel.Location = new System.Drawing.Point(0, 0);
	  this.listPanel.Name = "listPanel";
	  this.listPanel.Size = new System.Drawing.Size(434, 323);
	  this.listPanel.TabIndex = 206;
	  // 
	  // label10
	  // 
	  this.label10.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.label10.Location = new System.Drawing.Point(35, 356);
	  this.label10.Name = "label10";
	  this.label10.Size = new System.Drawing.Size(191, 22);
	  this.label10.TabIndex = 209;
	  this.label10.Text = "Use Preset Graph Colors :";
	  this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	  // 
	  // presetColorsField
	  // 
	  this.presetColorsField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	  this.presetColorsField.FormattingEnabled = true;
	  this.presetColorsField.Location = new System.Drawing.Point(221, 357);
	  this.presetColorsField.Name = "presetColorsField";
	  this.presetColorsField.Size = new System.Drawing.Size(172, 20);
	  this.presetColorsField.TabIndex = 210;
	  this.presetColorsField.SelectedIndexChanged += new System.EventHandler(this.presetColorsField_SelectedIndexChanged);
	  // 
	  // listPreferenceEditUI
	  // 
	  this.listPreferenceEditUI.BackColor = System.Drawing.Color.FloralWhite;
	  this.listPreferenceEditUI.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
	  this.listPreferenceEditUI.InputComponentFont = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.listPreferenceEditUI.Location = new System.Drawing.Point(24, 7);
	  this.listPreferenceEditUI.Margin = new System.Windows.Forms.Padding(4);
	  this.listPreferenceEditUI.Name = "listPreferenceEditUI";
	  this.listPreferenceEditUI.Size = new System.Drawing.Size(396, 302);
	  this.listPreferenceEditUI.TabIndex = 1;
	  // 
	  // PreferenceEditUI
	  // 
	  this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
	  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	  this.Controls.Add(this.presetColorsField);
	  this.Controls.Add(this.label10);
	  this.Controls.Add(this.tabControl1);
	  this.Controls.Add(this.resetButton);
	  this.Name = "PreferenceEditUI";
	  this.Size = new System.Drawing.Size(442, 386);
	  this.tabControl1.ResumeLayout(false);
	  this.tabPageGraphColor.ResumeLayout(false);
	  this.graphColorPanel.ResumeLayout(false);
	  this.tabPageGraphTraceColor.ResumeLayout(false);
	  this.traceColorPanel.ResumeLayout(false);
	  this.tabPageFormat.ResumeLayout(false);
	  this.scalePanel.ResumeLayout(false);
	  this.panel3.ResumeLayout(false);
	  this.panel3.PerformLayout();
	  this.panel2.ResumeLayout(false);
	  this.panel2.PerformLayout();
	  this.panel1.ResumeLayout(false);
	  this.panel1.PerformLayout();
	  this.panel4.ResumeLayout(false);
	  this.panel4.PerformLayout();
	  this.tabPageTextSize.ResumeLayout(false);
	  this.textSizePanel.ResumeLayout(false);
	  this.tabPageEffectiveArea.ResumeLayout(false);
	  this.visibilityPanel.ResumeLayout(false);
	  this.tabPageListPreference.ResumeLayout(false);
	  this.listPanel.ResumeLayout(false);
	  this.ResumeLayout(false);
	}

	#endregion

	/// <summary>
	/// Protected, and given no Click handler anywhere in this class.
	/// </summary>
	protected System.Windows.Forms.Button resetButton;
	private System.Windows.Forms.TabControl tabControl1;
	private System.Windows.Forms.TabPage tabPageEffectiveArea;
	private System.Windows.Forms.Panel visibilityPanel;
	/// <summary>
	/// The option checkboxes are protected so subclasses can reach them. graphCheckBox,
	/// listCheckBox, scalarCheckBox and verticalMarginCheckbox start hidden in the layout.
	/// </summary>
	protected System.Windows.Forms.CheckBox ticksCheckBox;
	protected System.Windows.Forms.CheckBox deviceIdCheckbox;
	protected System.Windows.Forms.CheckBox activeSideIndicatorCheckbox;
	protected System.Windows.Forms.CheckBox logoCheckBox;
	protected System.Windows.Forms.CheckBox addUnitSymbolCheckbox;
	protected System.Windows.Forms.CheckBox markerGuideLineCheckbox;
	protected System.Windows.Forms.CheckBox setupSummaryCheckBox;
	protected System.Windows.Forms.CheckBox scalarCheckBox;
	protected System.Windows.Forms.CheckBox listCheckBox;
	protected System.Windows.Forms.CheckBox gridCheckBox;
	protected System.Windows.Forms.CheckBox graphCheckBox;
	private System.Windows.Forms.TabPage tabPageGraphColor;
	private System.Windows.Forms.Panel graphColorPanel;
	private System.Windows.Forms.Label grStyleLabel;
	private System.Windows.Forms.Label grColorLabel;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField lineStyleField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField gridStyleField;
	private System.Windows.Forms.Label lineLabel;
	private System.Windows.Forms.Label gridLabel;
	private System.Windows.Forms.Label textLabel;
	private System.Windows.Forms.Label bgLabel;
	private System.Windows.Forms.TabPage tabPageGraphTraceColor;
	private System.Windows.Forms.Panel traceColorPanel;
	/// <summary>
	/// The per-axis fields are declared from Y8 down to Y1, but every array built in this class
	/// lists them from Y1 to Y8.
	/// </summary>
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y8StyleField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y7StyleField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y6StyleField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y5StyleField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y4StyleField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y3StyleField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y2StyleField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y1StyleField;
	private System.Windows.Forms.Label label1;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y8ThickField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y7ThickField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y6ThickField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y5ThickField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y4ThickField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y3ThickField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y2ThickField;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField y1ThickField;
	private System.Windows.Forms.CheckBox changeColorCheckbox;
	private System.Windows.Forms.CheckBox y8VisibleCheck;
	private System.Windows.Forms.CheckBox y7VisibleCheck;
	private System.Windows.Forms.CheckBox y6VisibleCheck;
	private System.Windows.Forms.CheckBox y5VisibleCheck;
	private System.Windows.Forms.CheckBox y4VisibleCheck;
	private System.Windows.Forms.CheckBox y3VisibleCheck;
	private System.Windows.Forms.CheckBox y2VisibleCheck;
	private System.Windows.Forms.Label thicknessLabel;
	private System.Windows.Forms.Label colorLabel;
	private System.Windows.Forms.Label visibleLabel;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.CheckBox y1VisibleCheck;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.Label y8Label;
	private System.Windows.Forms.Label y7Label;
	private System.Windows.Forms.Label y6Label;
	private System.Windows.Forms.Label y5Label;
	private System.Windows.Forms.Label y4Label;
	private System.Windows.Forms.Label y3Label;
	private System.Windows.Forms.Label y2Label;
	private System.Windows.Forms.Label y1Label;
	private System.Windows.Forms.TabPage tabPageFormat;
	private System.Windows.Forms.Panel scalePanel;
	private System.Windows.Forms.Label decadeCountToSuppressTickLatterLabel;
	private Agilent.BELDEREX.GuiModels.TextBoxNumericField decadeCountToSuppressTickField;
	private System.Windows.Forms.Label decadeCountToSuppressTickFormerLabel;
	private System.Windows.Forms.TabPage tabPageTextSize;
	private System.Windows.Forms.Panel textSizePanel;
	private System.Windows.Forms.Label legendTextPointLabel;
	private System.Windows.Forms.Label scaleTextPointLabel;
	private Agilent.BELDEREX.GuiModels.TextBoxNumericField legendTextPointField;
	private Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField legendTextSizeField;
	private Agilent.BELDEREX.GuiModels.TextBoxNumericField scaleTextPointField;
	private Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField scaleTextSizeField;
	private System.Windows.Forms.Label legendTextSizeLabel;
	private System.Windows.Forms.Label scaleTextSizeLabel;
	private System.Windows.Forms.Label axisTitleTextPointLabel;
	private Agilent.BELDEREX.GuiModels.TextBoxNumericField axisTitleTextPointField;
	private Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField axisTitleTextSizeField;
	private System.Windows.Forms.Label axisTitleTextSizeLabel;
	private System.Windows.Forms.Label label5;
	private System.Windows.Forms.Label label8;
	private System.Windows.Forms.Label label7;
	private System.Windows.Forms.Label label6;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.Label label9;
	private System.Windows.Forms.Panel panel1;
	private Agilent.BELDEREX.GuiModels.TextBoxNumericField cursorDigitsField;
	private System.Windows.Forms.RadioButton cursorSciRadioButton;
	private System.Windows.Forms.RadioButton cursorEngRadioButton;
	private System.Windows.Forms.Panel panel3;
	private System.Windows.Forms.RadioButton interceptSciRadioButton;
	private System.Windows.Forms.RadioButton interceptEngRadioButton;
	private Agilent.BELDEREX.GuiModels.TextBoxNumericField interceptDigitsField;
	private System.Windows.Forms.Panel panel2;
	private System.Windows.Forms.RadioButton markerSciRadioButton;
	private System.Windows.Forms.RadioButton markerEngRadioButton;
	private Agilent.BELDEREX.GuiModels.TextBoxNumericField markerDigitsField;
	private System.Windows.Forms.Label var2Label;
	protected System.Windows.Forms.CheckBox var2LabelCheckbox;
	private Agilent.BELDEREX.GuiModels.ComboBoxStringField var2LabelStyleField;
	/// <summary>
	/// A drop-down list holding the preset color sets plus the Customized string. Selecting an item
	/// applies its colors to proxy, previewProxy and the buttons.
	/// </summary>
	private System.Windows.Forms.ComboBox presetColorsField;
	protected System.Windows.Forms.CheckBox verticalMarginCheckbox;
	protected System.Windows.Forms.CheckBox parametersCheckbox;
	protected System.Windows.Forms.CheckBox allwaysOnTopCheckbox;
	private System.Windows.Forms.Panel panel4;
	private System.Windows.Forms.RadioButton gridFixedRadioButton;
	private System.Windows.Forms.RadioButton gridAutoRadioButton;
	private System.Windows.Forms.Label label10;
	private System.Windows.Forms.Label label11;
	protected System.Windows.Forms.CheckBox setupNameCheckbox;
	private System.Windows.Forms.Button var2LabelColorButton;
	private System.Windows.Forms.Button gridColorButton;
	private System.Windows.Forms.Button lineColorButton;
	private System.Windows.Forms.Button textColorButton;
	private System.Windows.Forms.Button bgColorButton;
	private System.Windows.Forms.Button y8ColorButton;
	private System.Windows.Forms.Button y4ColorButton;
	private System.Windows.Forms.Button y6ColorButton;
	private System.Windows.Forms.Button y2ColorButton;
	private System.Windows.Forms.Button y7ColorButton;
	private System.Windows.Forms.Button y3ColorButton;
	private System.Windows.Forms.Button y5ColorButton;
	private System.Windows.Forms.Button y1ColorButton;
	private System.Windows.Forms.Button changeToColorButton;
	private System.Windows.Forms.TabPage tabPageListPreference;
	/// <summary>
	/// Nested editor for list preferences. It appears on the List tab once
	/// SetProxy(ListPreferenceEditProxy) runs.
	/// </summary>
	private ListPreferenceEditUI listPreferenceEditUI;
	private System.Windows.Forms.Panel listPanel;

	}
}
