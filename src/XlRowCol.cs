/*
 * Row-or-column choice, explicitly valued 1 for rows and 2 for columns.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    public enum XlRowCol {
        xlRows = 1,
        xlColumns = 2
    }
}
