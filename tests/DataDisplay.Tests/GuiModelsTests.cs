/*
 * Exercises the GUI model layer: a NumericProxy built from getter and setter delegates that parses
 * text with unit prefixes, the text box and combo fields bound to proxies through their
 * coordinators, and the parameter list pane's sort event. The delegates read and write local
 * variables, so each assertion checks what the proxy handed to its setter. The field tests show a
 * form and move focus away after typing, as a user would, before checking the committed value.
 * Errors from the setter or the parser go to the coordinator's messenger instead of the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Applications;
using Agilent.BELDEREX.GuiModels.Composition;
using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
    public class GuiModelsTests
    {
        [Fact]
        public void NumericInputIsReadWithUnitPrefixesAndANonNumberIsRefused()
        {
            double value = 1;
            // The last delegate supplies the unit V, which is appended when a value is shown; with
            // no script delegates, non-numeric text is an error.
            NumericProxy proxy = new NumericProxy(v => value = v.Value, () => new QualifiedDouble(value),
                null, null, null, () => "V");

            Dictionary<string, double> inputs = new Dictionary<string, double>
            {
                { "10m", 10e-3 }, { "1.5u", 1.5e-6 }, { "2k", 2e3 }, { "1e-3", 1e-3 }, { "3.3 mV", 3.3e-3 }, { "-4G", -4e9 }
            };
            // Each key is expected to parse with its SI prefix (m 10⁻³, u 10⁻⁶, k 10³, G 10⁹),
            // with or without a space and unit after it.
            foreach (KeyValuePair<string, double> input in inputs)
            {
                proxy.Text = input.Key;
                Assert.Equal(input.Value, value, 12);
            }
            proxy.Text = "10m";
            // Reading back formats the stored 0.01 with a prefix and the unit.
            Assert.Equal("10mV", proxy.Text);

            // Refused text leaves the last good value, 10m, in place.
            Assert.Throws<FormatException>(() => proxy.Text = "ten");
            Assert.Equal(10e-3, value, 12);
        }

        [Fact]
        public void NumericTextThatIsNotANumberIsTheScriptWhenTheProxyHasOne()
        {
            double value = 1;
            string script = null;
            // Here the value setter clears the script, and the script delegates keep text that
            // isn't a number.
            NumericProxy proxy = new NumericProxy(v => { value = v.Value; script = null; }, () => new QualifiedDouble(value),
                s => script = s, () => script, null, null);

            // Non-numeric text is expected to go to the script setter and be shown as typed.
            proxy.Text = "count + 1";
            Assert.Equal("count + 1", proxy.Text);

            // A number goes to the value setter, which clears the script; the text shows the plain
            // number, with no unit since none is given.
            proxy.Text = "5";
            Assert.Equal("5", proxy.Text);
            Assert.Null(script);
        }

        [Fact]
        public void FieldWritesTypedTextBackAndRefusesABadValue()
        {
            double value = 1;
            // The setter refuses values above 100 by throwing, which the field has to handle.
            NumericProxy proxy = new NumericProxy(
                v => { if (v.Value > 100) throw new ArgumentOutOfRangeException("v", "At most 100."); value = v.Value; },
                () => new QualifiedDouble(value), null, null, null, () => "V");
            using (Form form = new Form())
            {
                TextBoxNumericField field = new TextBoxNumericField();
                TextBox other = new TextBox();
                form.Controls.Add(field);
                form.Controls.Add(other);
                RecordingMessenger messenger = new RecordingMessenger();
                field.Coordinator.Messenger = messenger;
                field.Coordinator.Proxy = proxy;
                int changes = 0;
                field.ValueChanged += delegate { changes++; };
                form.Show();

                // A committed entry writes 0.02, reformats the text with prefix and unit, and
                // raises ValueChanged once.
                Type(form, field, other, "20m");
                Assert.Equal(20e-3, value, 12);
                Assert.Equal("20mV", field.Text);
                Assert.Equal(1, changes);

                // 2k parses, but the setter throws; the field keeps the old value, restores its
                // text and passes the exception to the messenger.
                Type(form, field, other, "2k");
                Assert.Equal(20e-3, value, 12);
                Assert.Equal("20mV", field.Text);
                Assert.IsType<ArgumentOutOfRangeException>(Assert.Single(messenger.Notified));

                // Unparsable text is also restored and reported, and neither refusal raises
                // ValueChanged.
                Type(form, field, other, "abc");
                Assert.Equal("20mV", field.Text);
                Assert.Equal(2, messenger.Notified.Count);
                Assert.Equal(1, changes);
            }
        }

        [Fact]
        public void DescriptorComboChoosesOutOfItsDescriptorSet()
        {
            DescriptorSet set = new DescriptorSet();
            set.Add(new Descriptor("Vg"));
            set.Add(new Descriptor("Id"));
            set.Add(new Descriptor("Ig"));
            IDescriptor chosen = set[1];
            // The last delegate supplies the set the combo offers; chosen starts at Id, index 1.
            DescriptorProxy proxy = new DescriptorProxy(d => chosen = d, () => chosen, null, null, () => set);
            using (Form form = new Form())
            {
                ComboBoxDescriptorField field = new ComboBoxDescriptorField();
                field.SelectionOnly = true;
                form.Controls.Add(field);
                field.Coordinator.Proxy = proxy;
                form.Show();

                // The items are the descriptor names in set order.
                Assert.Equal(new object[] { "Vg", "Id", "Ig" }, field.Items);
                Assert.Equal(1, field.SelectedIndex);

                field.SelectedIndex = 2;
                Assert.Same(set[2], chosen);

                // A change made outside the field shows only after the proxy asserts a value
                // change.
                chosen = set[0];
                proxy.AssertValueChange();
                Assert.Equal(0, field.SelectedIndex);
            }
        }

        [Fact]
        public void ParamListPaneReportsTheSortOfTheSelectedRowAndTheCoordinatorMovesIt()
        {
            DatumDescriptorSet data = new DatumDescriptorSet();
            data.Add(new DatumDescriptor("Vg", PhysicalUnit.None));
            data.Add(new DatumDescriptor("Id", PhysicalUnit.None));
            data.Add(new DatumDescriptor("Ig", PhysicalUnit.None));
            using (Form form = new Form())
            {
                ListDisplayParamCollectionEditPane pane = new ListDisplayParamCollectionEditPane();
                pane.Dock = DockStyle.Fill;
                form.Controls.Add(pane);
                form.Show();
                for (int i = 0; i < data.Count; i++)
                {
                    // One editor per data column, each created against the whole set.
                    pane.Editors.Add(ListSetupProxy.Create(data[i], data));
                }
                ListDisplayParamEditor third = pane.Editors[2];
                List<ParamEditSortEventArgs> sorts = new List<ParamEditSortEventArgs>();
                // What the display setup coordinator does: move the selected row.
                pane.SortItem += delegate(object sender, ParamEditSortEventArgs e)
                {
                    sorts.Add(e);
                    int selected = pane.Editors.SelectedIndices[0];
                    pane.Editors.MoveTo(selected, e.Direction == MoveDirection.Up ? selected - 1 : selected + 1);
                };

                // Focusing a child control of the third editor is expected to select its row,
                // index 2.
                form.ActiveControl = third.Control.Controls[1];
                Assert.Equal(new[] { 2 }, pane.Editors.SelectedIndices);
                // The pane only reports Up with its target, and the handler above does the move.
                // The editor then sits at index 1, still selected, captioned with its 1-based
                // position 2 and laid out above the editor now at index 2.
                FindButton(pane, "Up").PerformClick();

                ParamEditSortEventArgs sort = Assert.Single(sorts);
                Assert.Equal(MoveDirection.Up, sort.Direction);
                Assert.Same(third, sort.Target);
                Assert.Same(third, pane.Editors[1]);
                Assert.Equal(new[] { 1 }, pane.Editors.SelectedIndices);
                Assert.Equal("2", third.Caption);
                Assert.True(pane.Editors[1].Control.Top < pane.Editors[2].Control.Top);
            }
        }

        /// <summary>Types <paramref name="text"/> into the field and moves the focus away, as the user would.</summary>
        private static void Type(Form form, Control field, Control other, string text)
        {
            // Focusing the field and then another control is what makes the field take the text.
            form.ActiveControl = field;
            field.Text = text;
            form.ActiveControl = other;
        }

        private static Button FindButton(Control parent, string text)
        {
            // Depth first: each child is checked before its own children, the first match is
            // returned, and null if none.
            foreach (Control child in parent.Controls)
            {
                Button button = child as Button;
                if (button != null && button.Text == text)
                {
                    return button;
                }
                Button found = FindButton(child, text);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private class RecordingMessenger : IMessenger
        {
            /// <summary>
            /// Keeps each exception the field reports, in order.
            /// </summary>
            public readonly List<Exception> Notified = new List<Exception>();

            public void Notify(Exception exception)
            {
                this.Notified.Add(exception);
            }
        }
    }
}
