/*
 * Keeps DataDisplayIconButton objects in the order they were added and finds one by ButtonId with
 * a linear search.
 */
namespace Agilent.BELDEREX.Analysis.Operation {

using System;
using System.Collections;

internal class DataDisplayIconButtonCollection : IEnumerable {
    private ArrayList items;

    internal DataDisplayIconButtonCollection() {
        items = new ArrayList();
    }

    internal DataDisplayIconButton this[DataDisplayForm.ButtonId id] {
        get {
            foreach (DataDisplayIconButton icon in items) {
                if (icon.Id.Equals(id)) { return icon; }
            }
            // An id that was never added throws instead of returning null. If ids repeat, the
            // first button added wins.
            throw new IndexOutOfRangeException();
        }
    }

    internal void Add(DataDisplayIconButton icon) {
        items.Add(icon);
    }

    public IEnumerator GetEnumerator() {
        return items.GetEnumerator();
    }
}

}
