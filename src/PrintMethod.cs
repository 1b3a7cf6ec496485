/*
 * Internal callback taking a DataDisplayPrintDocument, visible only inside its assembly.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    internal delegate void PrintMethod(DataDisplayPrintDocument document);
}
