/*
 * Holds an editable copy of a display preference's location, size and toolbar layout. ReadSetup
 * fills the fields from a setup object, callers change them through the properties, and WriteSetup
 * stores them back.
 */
using System.Collections.Generic;
using System.Drawing;

using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class DisplayPreferenceEditProxy
    {
        private PointF location;
        private SizeF size;
        /// <summary>
        /// Outer list is rows; each inner list holds the toolbar settings of one row.
        /// </summary>
        private List<List<ToolStripSetting>> toolStripRows;

        public DisplayPreferenceEditProxy()
        {
            // NaN marks location and size as not yet set until ReadSetup or a property assigns
            // them.
            location = new PointF(float.NaN, float.NaN);
            size = new SizeF(float.NaN, float.NaN);
            toolStripRows = new List<List<ToolStripSetting>>();
        }

        #region Properties

        public PointF Location
        {
            get { return location; }
            set { location = value; }
        }

        public SizeF Size
        {
            get { return size; }
            set { size = value; }
        }

        public List<List<ToolStripSetting>> ToolStripRows
        {
            get { return toolStripRows; }
            set { toolStripRows = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Overwrites all three fields. The row list is taken as whatever the setup returns.
        /// </summary>
        public void ReadSetup(IDisplayPreferenceSetup setup)
        {
            location = setup.Location;
            size = setup.Size;
            toolStripRows = setup.ToolStripRows;
        }

        /// <summary>
        /// Writes all three fields back in one step, including any NaN placeholders still present.
        /// </summary>
        public void WriteSetup(IDisplayPreferenceSetup setup)
        {
            setup.Location = location;
            setup.Size = size;
            setup.ToolStripRows = toolStripRows;
        }

        #endregion
    }
}
