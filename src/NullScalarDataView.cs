/*
 * Supplies a do-nothing IScalarDataView. Collecting and displaying data have no effect, and both
 * note queries return empty results.
 */
using Agilent.BELDEREX.Nls;
using Agilent.BELDEREX.DataModels;

using Agilent.BELDEREX.Test.Methods.ApplicationTest.ServiceInterface;



namespace Agilent.BELDEREX.Analysis.Operation
{
    #region Data views
    public class NullScalarDataView : IScalarDataView 
    {
        #region Implementation of IDataView

        public void Dispose()
        {
        }

        #endregion

        #region Implementation of IScalarDataView

        public void CollectData()
        {
        }

        public void DisplayData()
        {
        }

        public string[,] GetParameterNotes()
        {
            // A 0-by-0 array, so GetLength(0) and GetLength(1) are both 0 and nested loops over it
            // run zero times.
            return new string[0, 0];
        }

        public string GetParameterNote()
        {
            return string.Empty;
        }

        #endregion
    }
    #endregion



}
