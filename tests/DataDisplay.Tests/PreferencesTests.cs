/*
 * Checks the preference classes without any window: factory defaults and Reset, the transparent
 * color that steers clear of the graph's own colors, loading from missing, broken or foreign
 * files, and the round trip of every setting through the suite's XML file. Most tests change
 * settings with ChangeEverything and compare the strings Describe builds before and after, so a
 * setting Describe leaves out is never compared. xUnit makes a new instance for each test and
 * calls Dispose after it, so each test gets its own temporary folder. Other tests check that the
 * suite writes its file only through its setters and that clones share no state with their source.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Xunit;
using Drawing2D = System.Drawing.Drawing2D;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
    public class PreferencesTests : IDisposable
    {
        /// <summary>
        /// One folder per test instance, named with a GUID in "N" form. It is not created here:
        /// tests that write files by hand create it first, and the rest leave that to the save they
        /// test.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "PreferencesTests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The check is needed because tests that only load, or never write, leave no folder
            // behind. The delete is recursive, so nested folders such as "sub" go too.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        /// <summary>
        /// Only joins the path; neither the folder nor the file is created.
        /// </summary>
        private string FileIn(string name)
        {
            return Path.Combine(folder, name);
        }

        [Fact]
        public void ResetGivesTheFactoryDefaults()
        {
            GraphPreferenceSetup graph = new GraphPreferenceSetup();
            // Every setting is changed first, so any setting that Reset fails to restore shows up
            // in the asserts below.
            ChangeEverything(graph);
            graph.Reset();

            Assert.Equal(Color.White.ToArgb(), graph.BackgroundColor.ToArgb());
            // A brightness near zero accepts any near-black text color without fixing its exact
            // value.
            Assert.True(graph.TextColor.GetBrightness() < 0.01f);
            Assert.True(graph.GridVisible);
            // Drawing2D.DashStyle is the System.Drawing enum for the grid and lines; the
            // unqualified DashStyle used for the preview below is the program's own type, which is
            // why the alias exists.
            Assert.Equal(Drawing2D.DashStyle.Solid, graph.GridStyle);
            // A saturation of zero with a brightness above 0.7 means a light gray.
            Assert.True(graph.GridColor.GetBrightness() > 0.7f && graph.GridColor.GetSaturation() == 0f);
            // Counts the distinct ARGB values among the Y plots, so two plots sharing a color
            // would fail.
            Assert.Equal(8, graph.Plot.Y.Select(p => p.PlotColor.ToArgb()).Distinct().Count());
            Assert.All(graph.Plot.Y, p => Assert.True(p.Visible && p.Thickness == 1f && p.PlotStyle == PlotStyle.Line));
            foreach (IFontPreferenceSetup font in new[] { graph.Text.AxisTitle, graph.Text.ScaleText, graph.Text.Legend })
            {
                Assert.Equal(RelativeTextSize.Medium, font.RelativeSize);
                Assert.Equal(10f, font.Size);
            }
            // CursorFormat is stored as an int, so the enum is cast for the comparison.
            Assert.Equal((int)NumberDisplayFormat.EngineeringFormat, graph.CursorFormat);
            Assert.Equal(6, graph.MarkerDigits);
            Assert.Equal(3, graph.Scale.LogTickedDecadeCount);
            Assert.Equal(Var2LabelStatus.BesidePlot, graph.Var2LabelStatus);
            Assert.DoesNotContain(graph.TransparentColor.ToArgb(), UsedColors(graph));

            GraphPreviewPreferenceSetup preview = new GraphPreviewPreferenceSetup();
            ChangeEverything(preview);
            preview.Reset();
            // Concatenation checks three titles at once; index 7 is the eighth Y axis title.
            Assert.Equal(string.Empty, preview.Title + preview.XAxisTitle + preview.YAxesTitle[7]);
            Assert.Equal(DashStyle.Solid, preview.YPlotDashStyles[3]);
            Assert.Equal(DashStyle.Solid, preview.Line2DashStyle);
        }

        [Fact]
        public void TheTransparentColorAvoidsEveryColorTheGraphUses()
        {
            GraphPreferenceSetup graph = new GraphPreferenceSetup();
            Color first = graph.TransparentColor;
            // Giving the first plot the current transparent color forces the property to pick a
            // new one, showing that it is worked out from the colors in use.
            graph.Plot.Y[0].PlotColor = first;

            Assert.NotEqual(first.ToArgb(), graph.TransparentColor.ToArgb());
            Assert.DoesNotContain(graph.TransparentColor.ToArgb(), UsedColors(graph));
        }

        [Fact]
        public void AMissingSuiteFileGivesTheFactoryDefaultsAndAnUnreadableOneToo()
        {
            Directory.CreateDirectory(folder);
            // The XML is cut off, with its elements never closed; "absent.xml" is never written.
            File.WriteAllText(FileIn("broken.xml"), "<DataDisplayPreferences><GraphPreference>");

            foreach (string name in new[] { "absent.xml", "broken.xml" })
            {
                AnalysisPreferenceSuite suite = AnalysisPreferenceSuite.Load(FileIn(name));

                Assert.True(suite.AnalysisPreference.GraphVisible && suite.AnalysisPreference.ListVisible && suite.AnalysisPreference.ScalarVisible);
                Assert.True(suite.DisplayPreference.IsDefaultSetup);
                // A NaN width and X mean that no window size or place has been stored.
                Assert.True(float.IsNaN(suite.DisplayPreference.Size.Width) && float.IsNaN(suite.DisplayPreference.Location.X));
                Assert.Equal(ListDisplayPosition.Bottom, suite.ListPreference.DisplayPosition);
                Assert.True(suite.ListPreference.DataStatusVisible && suite.ListDisplayDataStatusVisible);
                // The loaded graph preference must match a fresh one setting by setting.
                Assert.Equal(Describe(new GraphPreferenceSetup()), Describe(suite.GraphPreference));
            }
        }

        [Fact]
        public void AGraphPreferenceSavedToXmlLoadsBackWithEverySetting()
        {
            GraphPreferenceSetup saved = new GraphPreferenceSetup();
            ChangeEverything(saved);
            // The folder was not created first, so this save also has to bring its folder into
            // being.
            saved.SaveToXml(FileIn("graph.xml"));

            GraphPreferenceSetup loaded = new GraphPreferenceSetup();
            loaded.LoadFromXml(FileIn("graph.xml"));

            Assert.Equal(Describe(saved), Describe(loaded));
            // Guards the first assert: if ChangeEverything changed nothing Describe covers, the
            // comparison above would pass on defaults alone.
            Assert.NotEqual(Describe(new GraphPreferenceSetup()), Describe(loaded));
        }

        [Fact]
        public void LoadingAFileThatIsNoGoodGraphPreferenceChangesNothing()
        {
            Directory.CreateDirectory(folder);
            // Four cases: a foreign root element, the right root with a decade count of 99, a
            // cut-off file, and a file that does not exist.
            File.WriteAllText(FileIn("other.xml"), "<Something><Colors Background=\"Black\" /></Something>");
            // The Black background comes before the bad decade count, so a load that applied
            // settings one by one would change the background before it failed.
            File.WriteAllText(FileIn("bad.xml"), "<GraphPreference><Colors Background=\"Black\" /><Scale LogTickedDecadeCount=\"99\" /></GraphPreference>");
            File.WriteAllText(FileIn("broken.xml"), "<GraphPreference><Colors Background=\"x");
            GraphPreferenceSetup graph = new GraphPreferenceSetup();
            // Starting from changed values means that a load which fell back to factory defaults
            // would show as a difference too.
            ChangeEverything(graph);
            string before = Describe(graph);

            foreach (string name in new[] { "other.xml", "bad.xml", "broken.xml", "missing.xml" })
            {
                graph.LoadFromXml(FileIn(name));
                Assert.Equal(before, Describe(graph));
            }
        }

        [Fact]
        public void TheSuiteFileKeepsEverySettingAcrossALoad()
        {
            string path = FileIn("prefs.xml");
            // The file does not exist yet, so the suite starts from factory defaults.
            AnalysisPreferenceSuite suite = AnalysisPreferenceSuite.Load(path);
            // Getters hand out copies, as a later test shows, so each part is changed and then
            // assigned back through its setter.
            IAnalysisPreferenceSetup panes = suite.AnalysisPreference;
            panes.ListVisible = false;
            suite.AnalysisPreference = panes;
            IGraphPreferenceSetup graph = suite.GraphPreference;
            ChangeEverything(graph);
            suite.GraphPreference = graph;
            IDisplayPreferenceSetup display = suite.DisplayPreference;
            display.Size = new SizeF(640, 480);
            display.Location = new PointF(12, 34);
            // Two rows, the second empty, check that an empty row survives; Describe marks each
            // row so that the row count is compared.
            display.SetToolStripRows(new List<List<ToolStripSetting>> { new List<ToolStripSetting> { Strip("main", 3) }, new List<ToolStripSetting>() });
            suite.SetDisplayPreference(display);
            suite.ListDisplayPosition = ListDisplayPosition.RightTopAlignment;
            suite.ListDisplaySizeAtRight = new Size(300, 200);
            // Takes the list display values set so far into the list preference. The data status
            // is turned off only afterwards, so the loaded ListPreference still shows it (true)
            // while ListDisplayDataStatusVisible is false.
            suite.SaveAppliedListPreference();
            suite.ListDisplayDataStatusVisible = false;
            suite.ListDisplayUnitDisplayStyle = ListDisplayUnitDisplayStyle.OnCell;
            suite.ListDisplayNumberDisplayFormat = NumberDisplayFormat.ScientificNotation;
            suite.ListDisplaySizeAtBottom = new Size(100, 50);
            // The preview preferences are edited on clones and applied with SetValues, which stores them.
            IGraphPreviewPreferenceSetup preview = (IGraphPreviewPreferenceSetup)((ICloneable)suite.GraphPreview).Clone();
            ChangeEverything(preview);
            suite.GraphPreview.SetValues(preview);
            // Same pattern as the preview: edit a clone, then apply it with SetValues.
            IGraphPreferenceSetup previewGraph = (IGraphPreferenceSetup)suite.Graph.Clone();
            previewGraph.BackgroundColor = Color.Ivory;
            suite.Graph.SetValues(previewGraph);

            AnalysisPreferenceSuite loaded = AnalysisPreferenceSuite.Load(path);

            // One comparison covers every part of the suite, the nested graph and preview
            // descriptions included.
            Assert.Equal(Describe(suite), Describe(loaded));
            Assert.False(loaded.AnalysisPreference.ListVisible);
            Assert.Equal(Color.Ivory, loaded.Graph.BackgroundColor);
            Assert.Equal(new Size(300, 200), loaded.ListPreference.DisplaySizeAtRight);
            Assert.True(loaded.ListPreference.DataStatusVisible);
            Assert.False(loaded.ListDisplayDataStatusVisible);
            Assert.Equal("main", loaded.DisplayPreference.ToolStripRows[0][0].Name);
        }

        [Fact]
        public void ASetterOfTheSuiteWritesItsFile()
        {
            // The "sub" folder does not exist, so the setter has to create it when it writes.
            string path = FileIn("sub/prefs.xml");
            AnalysisPreferenceSuite suite = AnalysisPreferenceSuite.Load(path);
            // Loading alone writes nothing.
            Assert.False(File.Exists(path));

            suite.ListDisplayPosition = ListDisplayPosition.RightTopAlignment;

            // The value comes back from a fresh load, so the setter wrote the file at once.
            Assert.Equal(ListDisplayPosition.RightTopAlignment, AnalysisPreferenceSuite.Load(path).ListDisplayPosition);
        }

        [Fact]
        public void ApplyingThePreviewPreferencesStoresThem()
        {
            string path = FileIn("prefs.xml");
            AnalysisPreferenceSuite suite = AnalysisPreferenceSuite.Load(path);
            IGraphPreviewPreferenceSetup preview = (IGraphPreviewPreferenceSetup)((ICloneable)suite.GraphPreview).Clone();
            ChangeEverything(preview);

            // SetValues on the suite's own preview object both applies and stores; the fresh load
            // below proves the store.
            suite.GraphPreview.SetValues(preview);
            Assert.Equal(Describe(preview), Describe(AnalysisPreferenceSuite.Load(path).GraphPreview));

            IGraphPreferenceSetup graph = (IGraphPreferenceSetup)suite.Graph.Clone();
            ChangeEverything(graph);
            suite.Graph.SetValues(graph);
            Assert.Equal(Describe(graph), Describe(AnalysisPreferenceSuite.Load(path).Graph));
        }

        [Fact]
        public void ThePreferencesTheSuiteGivesOutChangeTheStoreOnlyThroughASetter()
        {
            string path = FileIn("prefs.xml");
            AnalysisPreferenceSuite suite = AnalysisPreferenceSuite.Load(path);

            // Both getters return copies, so these changes reach neither the suite nor the file.
            suite.GraphPreference.BackgroundColor = Color.Black;
            suite.DisplayPreference.Size = new SizeF(1, 1);

            // White is the factory background, as ResetGivesTheFactoryDefaults checks.
            Assert.Equal(Color.White, suite.GraphPreference.BackgroundColor);
            Assert.True(suite.DisplayPreference.IsDefaultSetup);
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void AClonedPreferenceIsIndependentOfItsSource()
        {
            GraphPreferenceSetup graph = new GraphPreferenceSetup();
            string graphBefore = Describe(graph);
            // The clone gets every change, and the source must keep its description.
            ChangeEverything((IGraphPreferenceSetup)graph.Clone());
            Assert.Equal(graphBefore, Describe(graph));

            GraphPreviewPreferenceSetup preview = new GraphPreviewPreferenceSetup();
            ChangeEverything((IGraphPreviewPreferenceSetup)preview.Clone());
            // Index 0 of a fresh preview: an empty title and a Solid dash style.
            Assert.Equal(string.Empty, preview.YAxesTitle[0]);
            Assert.Equal(DashStyle.Solid, preview.YPlotDashStyles[0]);

            DisplayPreferenceSetup display = new DisplayPreferenceSetup();
            display.SetToolStripRows(new List<List<ToolStripSetting>> { new List<ToolStripSetting> { Strip("main", 0) } });
            DisplayPreferenceSetup displayClone = (DisplayPreferenceSetup)display.Clone();
            // Clearing the clone's first row must leave the source's row with its one strip, so
            // the rows are copied list by list.
            displayClone.ToolStripRows[0].Clear();
            displayClone.Size = new SizeF(10, 10);
            Assert.Single(display.ToolStripRows[0]);
            Assert.True(float.IsNaN(display.Size.Width));
        }

        [Fact]
        public void AFontSizeOrDecadeCountOutOfRangeIsRefused()
        {
            GraphPreferenceSetup graph = new GraphPreferenceSetup();
            IFontPreferenceSetup font = graph.Text.Legend;
            // As in ChangeEverything, the relative size is set to Empty before any size is given.
            font.RelativeSize = RelativeTextSize.Empty;

            Assert.Throws<FontSizeOutOfRangeException>(() => font.Size = font.MaxSize + 1);
            Assert.Throws<FontSizeOutOfRangeException>(() => font.Size = font.MinSize - 1);
            // After both refusals the size is still its factory 10.
            Assert.Equal(10f, font.Size);
            Assert.Throws<LogDecadeCountOutOfRangeException>(() => graph.Scale.LogTickedDecadeCount = graph.Scale.MaxLogTickedDecadeCount + 1);
            // The refused count leaves the factory value of 3.
            Assert.Equal(3, graph.Scale.LogTickedDecadeCount);
        }

        private static ToolStripSetting Strip(string name, int row)
        {
            // ToolStripSetting is a struct: it is filled field by field without new, so all five
            // fields must be set before it can be returned.
            ToolStripSetting strip;
            strip.Name = name;
            strip.Location = new Point(5, 6);
            strip.Size = new Size(70, 25);
            strip.Visible = false;
            strip.RowsNum = row;
            return strip;
        }

        private static IEnumerable<int> UsedColors(IGraphPreferenceSetup g)
        {
            // Compared as ARGB ints, because Color equality also compares names, and a named color
            // would then differ from the same value built with FromArgb.
            return new[] { g.BackgroundColor, g.TextColor, g.GridColor, g.LineColor, g.InactiveLineColor, g.CursorColor, g.InactiveCursorColor, g.Var2LabelColor, g.ChangeToColor }
                .Concat(g.Plot.Y.Select(p => p.PlotColor)).Select(c => c.ToArgb());
        }

        /// <summary>Gives every setting a value other than its factory default.</summary>
        private static void ChangeEverything(IGraphPreferenceSetup g)
        {
            g.BackgroundColor = Color.FromArgb(1, 2, 3);
            g.TextColor = Color.Yellow;
            // An alpha of 128 checks that the alpha part is kept too.
            g.GridColor = Color.FromArgb(128, 10, 20, 30);
            g.GridStyle = Drawing2D.DashStyle.Dot;
            g.GridVisible = false;
            g.GridNumberFixity = true;
            g.LineColor = Color.Aqua;
            g.LineStyle = Drawing2D.DashStyle.DashDot;
            g.Var2LabelColor = Color.Lime;
            g.Var2LabelVisible = false;
            g.Var2LabelStyle = Var2LabelStatus.InLinePointer;
            g.ChangeColorEnabled = true;
            g.ChangeToColor = Color.Navy;
            // Flags with no fixed factory value are toggled, so each one ends up differing from
            // whatever its default is.
            g.AllwaysOnTop = !g.AllwaysOnTop;
            g.ZoomAllYAxes = !g.ZoomAllYAxes;
            g.DeviceIdVisible = !g.DeviceIdVisible;
            g.SetupNameVisible = !g.SetupNameVisible;
            g.SetupSummaryVisible = !g.SetupSummaryVisible;
            g.ParametersVisible = !g.ParametersVisible;
            g.AddsVerticalMargin = !g.AddsVerticalMargin;
            g.LogoVisible = !g.LogoVisible;
            g.MinorTicksValueVisible = !g.MinorTicksValueVisible;
            g.MarkerGuideLineVisible = !g.MarkerGuideLineVisible;
            g.UnitSymbolAdditional = !g.UnitSymbolAdditional;
            g.ActiveSideIndicatorVisible = !g.ActiveSideIndicatorVisible;
            g.CursorFormat = (int)NumberDisplayFormat.ScientificNotation;
            g.CursorDigits = 3;
            g.MarkerFormat = 7;
            g.MarkerDigits = 4;
            g.InterceptFormat = (int)NumberDisplayFormat.ScientificNotation;
            g.InterceptDigits = 9;
            // Each plot gets its own values: color (i, 255 - i, 100), thickness 1.5 + i, and
            // visible only at even indexes; plot 2, for example, gets (2, 253, 100), 3.5, visible.
            for (int i = 0; i < g.Plot.Y.Length; i++)
            {
                g.Plot.Y[i].PlotColor = Color.FromArgb(i, 255 - i, 100);
                g.Plot.Y[i].Thickness = 1.5f + i;
                g.Plot.Y[i].Visible = i % 2 == 0;
                g.Plot.Y[i].PlotStyle = PlotStyle.Triangle;
            }
            g.Text.AxisTitle.FontName = "Courier New";
            g.Text.ScaleText.RelativeSize = RelativeTextSize.Empty;
            // A fractional size checks that the font size is not rounded.
            g.Text.ScaleText.Size = 12.5f;
            g.Text.Legend.RelativeSize = RelativeTextSize.Largest;
            // Seven is within the allowed range, unlike the 99 of bad.xml.
            g.Scale.LogTickedDecadeCount = 7;
        }

        private static void ChangeEverything(IGraphPreviewPreferenceSetup p)
        {
            p.Title = "Id-Vg";
            p.XAxisTitle = "Gate voltage";
            p.Line1DashStyle = DashStyle.Dash;
            p.Line2DashStyle = DashStyle.FineDashDot;
            for (int i = 0; i < p.YAxesTitle.Count; i++)
            {
                p.YAxesTitle[i] = "Y" + i;
                // Uses i % Length, but gives index 1 when that is zero, so no Y axis gets the
                // first entry of DashStyle.All; with five entries, i = 0 gives 1, i = 3 gives 3
                // and i = 5 gives 1.
                p.YPlotDashStyles[i] = DashStyle.All[i % DashStyle.All.Length == 0 ? 1 : i % DashStyle.All.Length];
            }
        }

        /// <summary>
        /// Joins each value's text with "|", so one string comparison covers every listed setting
        /// and the failure message shows them all.
        /// </summary>
        private static string Describe(IGraphPreferenceSetup g)
        {
            var values = new List<object>
            {
                g.BackgroundColor, g.TextColor, g.GridColor, g.GridStyle, g.GridVisible, g.GridNumberFixity, g.LineColor,
                g.InactiveLineColor, g.LineStyle, g.CursorColor, g.InactiveCursorColor, g.TransparentColor, g.Var2LabelColor,
                g.Var2LabelVisible, g.Var2LabelStyle, g.Var2LabelStatus.Visibled, g.ChangeColorEnabled, g.ChangeToColor,
                g.AllwaysOnTop, g.ZoomAllYAxes, g.DeviceIdVisible, g.SetupNameVisible, g.SetupSummaryVisible, g.ParametersVisible,
                g.AddsVerticalMargin, g.LogoVisible, g.MinorTicksValueVisible, g.MarkerGuideLineVisible, g.UnitSymbolAdditional,
                g.ActiveSideIndicatorVisible, g.CursorFormat, g.CursorDigits, g.MarkerFormat, g.MarkerDigits, g.InterceptFormat,
                g.InterceptDigits, g.Scale.LogTickedDecadeCount,
            };
            // Every Y plot adds four values, so a different number of plots also changes the
            // string.
            foreach (IPlotPreference p in g.Plot.Y)
            {
                values.AddRange(new object[] { p.PlotColor, p.Thickness, p.Visible, p.PlotStyle });
            }
            foreach (IFontPreferenceSetup f in new[] { g.Text.AxisTitle, g.Text.ScaleText, g.Text.Legend })
            {
                values.AddRange(new object[] { f.FontName, f.RelativeSize, f.Size });
            }
            return string.Join("|", values);
        }

        private static string Describe(IGraphPreviewPreferenceSetup p)
        {
            var values = new List<object> { p.Title, p.XAxisTitle, p.Line1DashStyle, p.Line2DashStyle };
            // Titles and dash styles are taken in pairs by index, so the order of the Y axes
            // counts.
            for (int i = 0; i < p.YAxesTitle.Count; i++)
            {
                values.Add(p.YAxesTitle[i]);
                values.Add(p.YPlotDashStyles[i]);
            }
            return string.Join("|", values);
        }

        private static string Describe(AnalysisPreferenceSuite s)
        {
            IAnalysisPreferenceSetup a = s.AnalysisPreference;
            IDisplayPreferenceSetup d = s.DisplayPreference;
            IListPreferenceSetup l = s.ListPreference;
            // Nests the graph and preview descriptions, and holds both the applied list values and
            // the ListDisplay ones, which can differ.
            var values = new List<object>
            {
                a.GraphVisible, a.ListVisible, a.ScalarVisible, Describe(s.GraphPreference), d.Size, d.Location, d.IsDefaultSetup,
                l.DisplayPosition, l.DisplaySizeAtBottom, l.DisplaySizeAtRight, l.DataStatusVisible, l.UnitDisplayStyle, l.NumberFormat,
                s.ListDisplayPosition, s.ListDisplaySizeAtBottom, s.ListDisplaySizeAtRight, s.ListDisplayDataStatusVisible,
                s.ListDisplayUnitDisplayStyle, s.ListDisplayNumberDisplayFormat, Describe(s.Graph), Describe(s.GraphPreview),
            };
            foreach (List<ToolStripSetting> row in d.ToolStripRows)
            {
                // The "row" marker keeps row boundaries apart, so an empty row still adds to the
                // string and a strip moved between rows is noticed.
                values.Add("row");
                values.AddRange(row.Select(t => (object)string.Join(",", t.Name, t.Location, t.Size, t.Visible, t.RowsNum)));
            }
            return string.Join("|", values);
        }
    }
}
