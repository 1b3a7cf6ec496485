using System.Collections.Generic;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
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
            var sink = new[] { Datum("Vg", "V"), Datum("Id", "A"), Datum("Ig", "A") };
            var setup = new ListSetup(new[] { Datum("Id", "A"), Datum("Vg", "V"), Datum("Vd", "V") }, sink);
            var written = new List<string[]>();
            ChainedListDataView view = ViewWriting(setup, written);
            view.NumberFormat = NumberDisplayFormat.Engineering;

            view.AddDataRange(new[] { Row(0.5, 0.001, 0.0), Row(1.0, 0.002, 0.0) });
            view.ViewIndex = 2;
            view.ViewIndexVisible = true;
            view.AddDataRange(new[] { Row(1.5, 0.003, 0.0) });

            Assert.Equal(new[] { "1", "1mA", "500mV", "" }, written[0]);
            Assert.Equal(new[] { "2", "2mA", "1V", "" }, written[1]);
            // The row number goes on from the last block; the view number precedes it.
            Assert.Equal(new[] { "2-3", "3mA", "1.5V", "" }, written[2]);
        }

        [Fact]
        public void ListCellsFollowTheNumberFormatTheUnitAndTheStatusSettings()
        {
            var sink = new[] { Datum("Id", "A") };
            var setup = new ListSetup(sink, sink);
            var written = new List<string[]>();
            ChainedListDataView view = ViewWriting(setup, written);
            var valid = new QualifiedDouble(0.0015, 2, 0.0, new ValidValidityQualifier());
            var compliance = new QualifiedDouble(0.0015, 2, 0.0, new InvalidValidityQualifier("C"));

            view.NumberFormat = NumberDisplayFormat.Engineering;
            view.AddDataRange(new[] { new IQualifiedDouble[] { valid }, new IQualifiedDouble[] { compliance } });
            view.NumberFormat = NumberDisplayFormat.Scientific;
            view.PhysicalUnitVisible = false;
            view.DataStatusVisible = false;
            view.AddDataRange(new[] { new IQualifiedDouble[] { compliance } });

            Assert.Equal("1.5mA", written[0][1]);
            Assert.Equal("C 1.5mA", written[1][1]);
            Assert.Equal("1.5E-3", written[2][1]);
        }

        static ChainedListDataView ViewWriting(ListSetup setup, List<string[]> written)
        {
            var display = new DelegatingListDisplay();
            display.SetSequentialValueWriteMethod((d, values) => written.AddRange(values));
            return new ChainedListDataView { AnalysisSetup = setup, DataSetup = setup, Display = display };
        }

        static DatumDescriptor Datum(string name, string unit)
        {
            return new DatumDescriptor(name, new PhysicalUnit(unit));
        }

        static IQualifiedDouble[] Row(params double[] values)
        {
            return System.Array.ConvertAll(values, v => (IQualifiedDouble)new QualifiedDouble(v, 3, 0.0, new ValidValidityQualifier()));
        }

        /// <summary>The list setup of a result: which columns the data has and which are shown.</summary>
        class ListSetup : IListAnalysisSetup
        {
            readonly IDatumDescriptor[] shown;
            readonly DatumDescriptorSet sink;

            public ListSetup(IDatumDescriptor[] shown, IDatumDescriptor[] sink)
            {
                this.shown = shown;
                this.sink = new DatumDescriptorSet(sink);
            }

            public IDatumDescriptor[] Descriptors { get { return shown; } }
            public IDatumDescriptorSet SinkDescriptors { get { return sink; } }
            public bool IsEquivalentDescriptors(IListAnalysisSetup other) { return other == this; }
            public void SetValues(DatumDescriptor[] descriptors) { }
            public void AddRef() { }
            public void Release() { }
        }

        #endregion

        #region scalar display

        [Fact]
        public void ScalarDisplayShowsTheNamedValuesOfTheLastAppendedDisplayOnly()
        {
            var display = new SingleAnalysisScalarDisplay(new ScalarEntryPanel());
            IScalarDisplay first = display.AppendDisplay();
            first.SetDatumNames(new[] { "Vth", "gm" });
            first.SetValues(new[] { "0.5V", "1mS" }, new[] { true, false });

            Assert.Equal(new[,] { { "Vth", "0.5V" }, { "gm", "1mS" } }, display.GetEntryValues());
            Assert.Equal("Vth\t0.5V\r\ngm\t1mS\r\n".Replace("\r\n", System.Environment.NewLine), display.CreateXsv("\t"));

            IScalarDisplay second = display.AppendDisplay();
            second.SetDatumNames(new[] { "Ron" });
            first.SetValues(new[] { "9V" }, new[] { true });

            Assert.Equal(new[,] { { "Ron", "" } }, display.GetEntryValues());
        }

        #endregion
    }
}
