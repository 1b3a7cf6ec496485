/*
 * Drives the list data view, list headers, scalar display, bottom axis text formatter and gradient
 * value dialog against real setups and reads back what they produce. The list tests route rows
 * through a DelegatingListDisplay into a list of string arrays, each the index cell followed by
 * the shown columns. The axis text tests use an AxesTexts render with a fixed 400 by 300 pixel
 * transform and read its entries back by reflection. The dialog test shows the form, types into
 * its numeric field, moves focus to a button, and then checks the proxy and the messenger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.GuiModels;
using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
    /// <summary>
    /// The parts of the module's own namespace that were missing: the list's row mapping, the
    /// scalar display, the bottom axis texts and the gradient dialog.
    /// </summary>
    public class ModulePartsTests
    {
        #region list rows

        [Fact]
        public void ListRowsHoldTheIndexThenTheShownColumnsTakenByName()
        {
            // Data columns come in the order Vg, Id, Ig, while the shown columns are Id, Vg and
            // Vd. Shown columns are matched by name, and Vd, which is absent from the data, gets
            // an empty cell.
            var setup = new ListAnalysisSetup(new DatumDescriptorSet(new IDatumDescriptor[] { Datum("Vg", "V"), Datum("Id", "A"), Datum("Ig", "A") }));
            setup.SetValues(new[] { Datum("Id", "A"), Datum("Vg", "V"), Datum("Vd", "V") });
            var written = new List<string[]>();
            ChainedListDataView view = ViewWriting(setup, written);
            view.NumberFormat = NumberDisplayFormat.Engineering;

            // Each Row gives its values in data column order, so 0.5 is Vg and 0.001 is Id.
            view.AddDataRange(new[] { Row(0.5, 0.001, 0.0), Row(1.0, 0.002, 0.0) });
            // ViewIndex and its visibility, set between blocks, affect only the index of rows
            // added after.
            view.ViewIndex = 2;
            view.ViewIndexVisible = true;
            view.AddDataRange(new[] { Row(1.5, 0.003, 0.0) });

            // Engineering format gives 1mA and 500mV, and the row number counts from 1.
            Assert.Equal(new[] { "1", "1mA", "500mV", "" }, written[0]);
            Assert.Equal(new[] { "2", "2mA", "1V", "" }, written[1]);
            // The row number goes on from the last block; the view number precedes it.
            Assert.Equal(new[] { "2-3", "3mA", "1.5V", "" }, written[2]);
        }

        [Fact]
        public void ListCellsFollowTheNumberFormatTheUnitAndTheStatusSettings()
        {
            var setup = new ListAnalysisSetup(new DatumDescriptorSet(new IDatumDescriptor[] { Datum("Id", "A") }));
            var written = new List<string[]>();
            ChainedListDataView view = ViewWriting(setup, written);
            // The two values differ only in validity; the invalid one carries the status C.
            var valid = new QualifiedDouble(0.0015, 2, 0.0, new ValidValidityQualifier());
            var compliance = new QualifiedDouble(0.0015, 2, 0.0, new InvalidValidityQualifier("C"));

            view.NumberFormat = NumberDisplayFormat.Engineering;
            view.AddDataRange(new[] { new IQualifiedDouble[] { valid }, new IQualifiedDouble[] { compliance } });
            // The last block is written in scientific notation without unit or status, giving
            // 1.5E-3; the earlier rows keep the form they were written in.
            view.NumberFormat = NumberDisplayFormat.Scientific;
            view.PhysicalUnitVisible = false;
            view.DataStatusVisible = false;
            view.AddDataRange(new[] { new IQualifiedDouble[] { compliance } });

            // Column 0 holds the index, so the value cell is at 1.
            Assert.Equal("1.5mA", written[0][1]);
            Assert.Equal("C 1.5mA", written[1][1]);
            Assert.Equal("1.5E-3", written[2][1]);
        }

        [Fact]
        public void ListHeadersNameTheShownColumnsWithTheUnitOnlyWhenTheUnitStyleIsOnHeader()
        {
            var setup = new ListAnalysisSetup(new DatumDescriptorSet(new IDatumDescriptor[] { Datum("Vg", "V"), Datum("Id", "A"), Datum("n", "") }));
            // A shown column named without a unit takes the unit of its data column.
            setup.SetValues(new[] { new DatumDescriptor("Id", PhysicalUnit.None), Datum("n", "") });
            using (var listView = new ListView())
            using (var coordinator = new ListAnalysisCoordinator())
            {
                // The preference is set before the setup is overwritten; after a later change,
                // ApplyPreferences rebuilds the headers.
                coordinator.Displays = new ChainedListDisplay(listView);
                var proxy = new ListPreferenceEditProxy();
                proxy.UnitDisplayStyle = ListDisplayUnitDisplayStyle.OnHeader;
                coordinator.SetListPreference(proxy);
                coordinator.OverwriteAnalysisSetup(setup);

                // Only the shown columns follow Index, and n, whose unit is empty, gets no
                // parentheses.
                Assert.Equal(new[] { "Index", "Id (A)", "n" }, Headers(listView));

                proxy.UnitDisplayStyle = ListDisplayUnitDisplayStyle.OnCell;
                coordinator.SetListPreference(proxy);
                coordinator.ApplyPreferences();

                // With units on the cells, the headers carry the names alone.
                Assert.Equal(new[] { "Index", "Id", "n" }, Headers(listView));
            }
        }

        static string[] Headers(ListView listView)
        {
            var headers = new List<string>();
            foreach (ColumnHeader column in listView.Columns)
            {
                headers.Add(column.Text);
            }
            return headers.ToArray();
        }

        static ChainedListDataView ViewWriting(ListAnalysisSetup setup, List<string[]> written)
        {
            var display = new DelegatingListDisplay();
            // Each block's rows are appended in order, so written[i] is the i-th row over all
            // blocks.
            display.SetSequentialValueWriteMethod((d, values) => written.AddRange(values));
            // One setup serves as both analysis and data setup, so shown columns and data columns
            // come from the same object.
            return new ChainedListDataView { AnalysisSetup = setup, DataSetup = setup, Display = display };
        }

        static DatumDescriptor Datum(string name, string unit)
        {
            return new DatumDescriptor(name, new PhysicalUnit(unit));
        }

        static IQualifiedDouble[] Row(params double[] values)
        {
            // Each value becomes a valid qualified double.
            return Array.ConvertAll(values, v => (IQualifiedDouble)new QualifiedDouble(v, 3, 0.0, new ValidValidityQualifier()));
        }

        #endregion

        #region scalar display

        [Fact]
        public void ScalarDisplayShowsTheNamedValuesOfTheLastAppendedDisplayOnly()
        {
            SingleAnalysisScalarDisplay display = new ScalarOutputUI().Display;
            // Entries are expected to come from the last display appended only.
            IScalarDisplay first = display.AppendDisplay();
            first.SetDatumNames(new[] { "Vth", "gm" });
            // The flag array does not change what the entries show: gm appears with its value
            // despite false.
            first.SetValues(new[] { "0.5V", "1mS" }, new[] { true, false });

            Assert.Equal(new[,] { { "Vth", "0.5V" }, { "gm", "1mS" } }, display.GetEntryValues());
            // CreateXsv joins name and value with the separator, one line per entry, ending each
            // with the platform's line break.
            Assert.Equal("Vth\t0.5V\r\ngm\t1mS\r\n".Replace("\r\n", Environment.NewLine), display.CreateXsv("\t"));

            IScalarDisplay second = display.AppendDisplay();
            second.SetDatumNames(new[] { "Ron" });
            // Values set on the first display after a second is appended are not shown; the second
            // has names but no values, so Ron's cell is empty.
            first.SetValues(new[] { "9V" }, new[] { true });

            Assert.Equal(new[,] { { "Ron", "" } }, display.GetEntryValues());
        }

        #endregion

        #region bottom axis texts

        [Fact]
        public void BottomAxisTextsLieUnderThePlotAtTheXTicksWithTheAxisNameAndUnit()
        {
            // The X axis spans Vg from 0 to 2 V linearly.
            var x = new AxisSetup(Datum("Vg", "V"), ScaleTypeSet.Linear, 0, 2);
            var y = new AxisSetup(Datum("Id", "A"), ScaleTypeSet.Linear, 0, 0.01);
            var graph = new GraphAnalysisSetup("graph", new NamedDataStream("data", new DatumDescriptorSet(new IDatumDescriptor[] { Datum("Vg", "V"), Datum("Id", "A") })), x, new[] { y });
            var preferences = new GraphPreferenceSetup();
            preferences.TextColor = Color.Navy;
            // The formatter takes the setup with a snapshot, applies the snapshot's preferences,
            // and is then given the render to fill.
            GraphPreferenceSnapshot snapshot = preferences.Snapshot();
            var texts = new AxesTexts();
            var formatter = new BottomAxisTextFormatter();
            formatter.SetAnalysisSetup(graph, snapshot);
            formatter.ApplyPreferences(snapshot);
            formatter.SetRenders(texts);

            texts.Preset(formatter);
            texts.Preset(formatter);

            // The tick provider gives the X tick values, which NormalizeOn is expected to turn
            // into plot fractions to compare with the entries' X locations.
            double[] xTicks = TickProviderSet.Create(x, snapshot.Scale, snapshot.GridNumberFixity).GetTicks();
            x.Normalizer.NormalizeOn(xTicks);
            RenderableMultiText.TextEntry[] entries = texts.Entries;
            RenderableMultiText.TextEntry title = Array.Find(entries, e => e.Text == "Vg");
            RenderableMultiText.TextEntry unit = Array.Find(entries, e => e.Text == "(V)");
            // Entries other than the title and the unit are taken as tick labels.
            RenderableMultiText.TextEntry[] ticks = Array.FindAll(entries, e => e != title && e != unit);
            // A second preset replaces the texts of the first.
            Assert.Equal(entries.Length, ticks.Length + 2);
            Assert.True(ticks.Length > 2);
            Assert.All(ticks, t => Assert.Contains(xTicks, v => Math.Abs(v - t.Location.X) < 1e-6));
            // Normal y below 0 is under the plot: tick labels lie there, above the title, which is
            // lowest, horizontal and left of its unit.
            Assert.All(ticks, t => Assert.True(t.Location.Y < 0 && t.Location.Y > title.Location.Y));
            Assert.All(entries, e => Assert.Equal(Color.Navy, e.Color));
            Assert.True(title.Location.X < unit.Location.X);
            Assert.Equal(0f, title.Angle);
        }

        [Fact]
        public void BottomAxisTitleInThePreviewIsThePreviewXAxisTitle()
        {
            var x = new AxisSetup(Datum("Vg", "V"), ScaleTypeSet.Linear, 0, 2);
            var graph = new GraphAnalysisSetup("graph", new NamedDataStream("data", new DatumDescriptorSet(new IDatumDescriptor[] { Datum("Vg", "V") })), x, new AxisSetup[0]);
            // A fresh temp file name each run, deleted in the finally block.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                AnalysisPreferenceSuite suite = AnalysisPreferenceSuite.Load(file);
                suite.GraphPreview.XAxisTitle = "Gate voltage";
                suite.Graph.TextColor = Color.DarkGreen;
                var texts = new AxesTexts();
                var formatter = new BottomAxisTextFormatter();
                formatter.SetAnalysisSetup(graph, new GraphPreferenceSetup().Snapshot());
                // The preview uses a clone of the formatter, given the preference suite and the
                // render before ApplyPreviewPreferences.
                var preview = (BottomAxisTextFormatter)formatter.Clone();
                preview.SetPreviewPreferences(suite);
                preview.SetRenders(texts);
                preview.ApplyPreviewPreferences();

                texts.PresetPreview(preview);

                RenderableMultiText.TextEntry title = Array.Find(texts.Entries, e => e.Text == "Gate voltage");
                Assert.NotNull(title);
                // The preview title takes the suite's preview X axis title and the graph text
                // color.
                Assert.Equal(Color.DarkGreen, title.Color);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The axes text render of a graph drawn 400 by 300 pixels, as the rendering stack gives
        /// it its transform; it hands out the entries the formatters put into it.
        /// </summary>
        class AxesTexts : RenderableMultiText
        {
            public AxesTexts()
                : base(RenderingArea.InsideGraph)
            {
                // Maps normal (0, 0) to pixel (60, 350) and (1, 1) to (460, 50), so normal y grows
                // upward and the plot fits in the 500 by 420 bitmaps below.
                transform = new Transform();
                transform.Scale(400, -300);
                transform.Translate(60, 350, MatrixOrder.Append);
            }

            public RenderableMultiText.TextEntry[] Entries
            {
                get
                {
                    // Reads the base class's non-public entries field, an ArrayList, and copies it
                    // to an array.
                    var entries = (ArrayList)typeof(RenderableMultiText).GetField("entries", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
                    return (RenderableMultiText.TextEntry[])entries.ToArray(typeof(RenderableMultiText.TextEntry));
                }
            }

            public void Preset(AxisTextFormatter formatter)
            {
                using (var bitmap = new Bitmap(500, 420))
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    // A throwaway bitmap supplies the Graphics the preset is given.
                    formatter.PresetRendering(g, Transform);
                }
            }

            public void PresetPreview(AxisTextFormatter formatter)
            {
                using (var bitmap = new Bitmap(500, 420))
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    formatter.PresetPreviewRendering(g, Transform);
                }
            }
        }

        #endregion

        #region gradient dialog

        [Fact]
        public void GradientDialogWritesTheTypedGradientBackAndRefusesOtherTexts()
        {
            var proxy = new GradientValueProxy();
            proxy.Gradient = 2;
            var messenger = new RecordingMessenger();
            using (var dialog = new GradientValueDialog())
            {
                dialog.SetProxy(proxy);
                dialog.SetMessenger(messenger);
                dialog.Show();
                TextBoxNumericField field = Find<TextBoxNumericField>(dialog);
                Button ok = Find<Button>(dialog);
                // The field shows the proxy's gradient 2 on opening.
                Assert.Equal("2", field.Text);

                // Moving focus to the button commits the text, and -1.5m parses to −0.0015.
                Type(dialog, field, ok, "-1.5m");
                Assert.Equal(-0.0015, proxy.Gradient, 12);

                // Text that is not a number leaves the gradient as it was and is reported once.
                Type(dialog, field, ok, "steep");
                Assert.Equal(-0.0015, proxy.Gradient, 12);
                Assert.Single(messenger.Notified);
            }
        }

        static void Type(Form form, Control field, Control other, string text)
        {
            form.ActiveControl = field;
            field.Text = text;
            form.ActiveControl = other;
        }

        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                // Only direct children are searched: the first of type T is returned, and null if
                // none.
                if (child is T) return (T)child;
            }
            return null;
        }

        class RecordingMessenger : IMessenger
        {
            public readonly List<Exception> Notified = new List<Exception>();

            public void Notify(Exception exception)
            {
                Notified.Add(exception);
            }
        }

        #endregion
    }
}
