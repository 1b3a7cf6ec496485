/*
 * Implements IWindowLayouter with methods that all return immediately, so tiling, stacking,
 * overlaying and saving the overlay image change nothing while this layouter is in use.
 */
using System.Windows.Forms;
using Agilent.BELDEREX.DataModels;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class NullWindowLayouter : IWindowLayouter 
    {
        #region Implementation of IWindowLayouter
        public void LayoutTiling()
        {
        }

        public void LayoutStacking()
        {
        }

        public void LayoutOverlaying()
        {
        }

        public void SaveOverlayingImage()
        {
        }
        #endregion
    }
}
