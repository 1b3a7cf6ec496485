/*
 * Provide do-nothing implementations of IGraphDataView and IListDataView for callers that need a
 * view object but have nothing to show. Every method returns without effect, and every property
 * gives back a fixed empty or false value, so neither class keeps any state between calls.
 */
using System.Windows.Forms;

using Agilent.BELDEREX.DataModels;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class NullGraphDataView: IGraphDataView 
    {
        #region Implementation of IGraphDataView


        public void Dispose()
        {
        }

        public void AddDataRange(IQualifiedDouble[][] data)
        {
        }

        public void SetData(IQualifiedDouble[][] data)
        {
        }

        DataBandSet IGraphDataView.XBand
        {
            // Returns the shared DataBandSet.Empty rather than null, so callers can read the X
            // band without a null check.
            get { return DataBandSet.Empty; }
        }

        DataBandSet[] IGraphDataView.YBands
        {
            // A new zero-length array on each call, so code that loops over the Y bands runs zero
            // times.
            get { return new DataBandSet[0];}
        }

        public void BreakPlot()
        {
        }

        public void Clear()
        {
        }

        public void Refresh()
        {
        }

        /// <summary>
        /// Always reads false, and the setter discards whatever is assigned, so setting true has no
        /// visible effect.
        /// </summary>
        public bool Tracing
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        #endregion
    }
    
    public class NullListDataView: IListDataView 
    {
        #region Implementation of IListDataView
        public void Dispose()
        {
        }

        public void AddDataRange(IQualifiedDouble[][] data)
        {
        }

        public void SetData(IQualifiedDouble[][] data)
        {
        }

        public void Clear()
        {
        }

        public void Refresh()
        {
        }

        public bool Tracing
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        #endregion
    }
}
