/*
 * Connects a scalar analysis setup, which supplies named data, to a display that shows them as
 * text. Assigning DataSetup or Display pushes the datum names to the display once both are
 * present, so either may be set first. CollectData asks the setup to gather values. DisplayData
 * then reads each datum, formats it with its unit and sends the strings and validity flags to the
 * display in datum order. GetParameterNotes builds the same name/value text as a table, and
 * GetParameterNote joins that table into one line.
 */
using System;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class ScalarDataView : IScalarDataView, IDisposable
    {
        #region Class internals

        // Maximum count of digits for fraction portion of fixed value string expression.
        private const int SCALAR_VALUEDIGIT = 6;

        IScalarAnalysisSetup dataSetup;
        IScalarDisplay display;

        /// <summary>
        /// Shared fallback used in place of a datum whose GetData throws; its validity qualifier
        /// marks the value invalid, so the display still gets one entry per datum.
        /// </summary>
        static readonly QualifiedDouble invalidValue = new QualifiedDouble(
                double.NaN,
                1,
                0.0,
                new InvalidValidityQualifier());

        #endregion

        public ScalarDataView()
        {
            this.dataSetup = null;
            this.display = null;
        }

        /// <summary>
        /// Only drops the references; neither the setup nor the display is disposed here.
        /// </summary>
        public void Dispose()
        {
            this.dataSetup = null;
            this.display = null;
        }

        /// <summary>
        /// Specify the IScalarAnalysisSetup
        /// </summary>
        public IScalarAnalysisSetup DataSetup
        {
            get { return this.dataSetup; }
            set
            {
                this.dataSetup = value;


                // The display names should be updated when this data setup is changed.
                if (null != this.display)
                {
                    // A null setup clears the display's names by sending an empty array, so no
                    // names from the previous setup remain shown.
                    if (null != this.dataSetup)
                    {
                        string[] datumNames = new string[this.dataSetup.Count];
                        for (int i = 0; i < datumNames.Length; ++i)
                        {
                            datumNames[i] = this.dataSetup[i].Descriptor.Name;
                        }
                        this.display.SetDatumNames(datumNames);
                    }
                    else
                    {
                        this.display.SetDatumNames(new string[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Get/Set the display target of this data view 
        /// </summary>
        public IScalarDisplay Display
        {
            get { return this.display; }
            set
            {
                this.display = value;
                // The display names should be updated when the display is changed.
                if (null != this.dataSetup && null != this.display)
                {
                    string[] datumNames = new string[this.dataSetup.Count];
                    for (int i = 0; i < datumNames.Length; ++i)
                    {
                        datumNames[i] = this.dataSetup[i].Descriptor.Name;
                    }
                    this.display.SetDatumNames(datumNames);
                }
            }
        }

        /// <summary>
        /// Collect data by the data setup.
        /// </summary>
        public void CollectData()
        {
            // Does nothing without a setup; DisplayData reads the results afterwards through each
            // datum's GetData.
            if (null != this.dataSetup)
            {
                this.dataSetup.CollectData();
            }
        }

        /// <summary>
        /// Specify the target display and get the data from the data setup then display the scalar data 
        /// </summary>
        public void DisplayData()
        {
            if ((null != this.dataSetup) && (null != this.display))
            {
                // valueStrs and validity are parallel arrays: slot i holds the text and the valid
                // flag of setup datum i.
                int size = this.dataSetup.Count;
                string[] valueStrs = new string[size];
                bool[] validity = new bool[size];

                for (int i = 0; i < size; ++i)
                {
                    IQualifiedDouble datum;
                    // Any exception from one datum is swallowed and replaced by invalidValue, so
                    // one failing datum neither aborts the loop nor leaves a gap in the arrays.
                    try
                    {
                        datum = this.dataSetup[i].GetData();
                    }
                    catch
                    {
                        datum = invalidValue;
                    }

                    // A zero resolution takes the fixed-point path with the SCALAR_VALUEDIGIT
                    // digit limit; any other resolution is passed to GetValueString together with
                    // the unit.
                    if (datum.Resolution == 0.0)
                    {
                        valueStrs[i] = Utility.GetFixedValueString(datum, SCALAR_VALUEDIGIT, this.dataSetup[i].Descriptor.Unit);
                    }
                    else
                    {
                        valueStrs[i] = Utility.GetValueString(datum, this.dataSetup[i].Descriptor.Unit);
                    }

                    // For a datum replaced by invalidValue, this reads the flag of the invalid
                    // qualifier.
                    validity[i] = datum.Validity.Valid;
                }

                this.display.SetValues(valueStrs, validity);
            }
        }

        // 
        // provides parameter notes like channels and resolutions.
        // 
        #region Provide Parameter Notes
        public string[,] GetParameterNotes()
        {
            if (null != this.dataSetup)
            {
                int size = this.dataSetup.Count;
                // Column 0 holds the datum name and column 1 its value text, built with the same
                // formatting rules and exception fallback as DisplayData.
                string[,] parameters = new string[size, 2];

                for (int i = 0; i < size; ++i)
                {
                    parameters[i, 0] = this.dataSetup[i].Descriptor.Name;
                    IQualifiedDouble datum;
                    try
                    {
                        datum = this.dataSetup[i].GetData();
                    }
                    catch
                    {
                        datum = invalidValue;
                    }

                    if (datum.Resolution == 0.0)
                    {
                        parameters[i, 1] = Utility.GetFixedValueString(datum, SCALAR_VALUEDIGIT, this.dataSetup[i].Descriptor.Unit);
                    }
                    else
                    {
                        parameters[i, 1] = Utility.GetValueString(datum, this.dataSetup[i].Descriptor.Unit);
                    }
                }

                return parameters;

            }
            // Without a setup an empty 0 by 0 table is returned, which GetParameterNote turns into
            // an empty string.
            return new string[0, 0];
        }

        public string GetParameterNote()
        {
            string parameterNote = String.Empty;
            string[,] parameters = new string[0, 0];
            parameters = this.GetParameterNotes();

            for (int i = 0; i < parameters.GetLength(0); i++)
            {
                // Pairs are joined as name=value separated by a comma and a space, and trailing
                // whitespace is trimmed before each separator. For example, names A and B with
                // values "0.5 V " and "1 mA" give "A=0.5 V, B=1 mA"; the last pair is not trimmed.
                parameterNote += parameters[i, 0] + "=" + parameters[i, 1];

                if (i + 1 < parameters.GetLength(0))
                {
                    parameterNote = parameterNote.TrimEnd() + ", ";
                }
            }

            return parameterNote;
        }
        #endregion
    }
}
