/*
 * Edits the list of data chosen for a scalar analysis setup through one ScalarSetupProxy per
 * datum. LoadSetup builds the proxies from the setup's descriptors and keeps the set of available
 * data. AddDatum, RemoveDatumAt, MoveUpDatum and MoveDownDatum change only the proxy list. Nothing
 * reaches the setup until SaveSetup writes the data back in list order, and ReloadSetup discards
 * edits by rebuilding the list from the setup.
 */
using System;
using System.Collections;
using DesModels = Agilent.BELDEREX.DataModels;
using GuiModels = Agilent.BELDEREX.GuiModels;
using Anl = Agilent.BELDEREX.Analysis.Methods.ServiceInterface;


namespace Agilent.BELDEREX.Analysis.Operation
{
    public class ScalarSetupCoordinator
    {
        Anl.IScalarAnalysisSetup setup;
        DesModels.IDatumDescriptorSet dataSet;
        ArrayList proxies;

        public ScalarSetupCoordinator()
        {
            this.setup = null;
            this.proxies = new ArrayList();
        }

        #region Operations on the document object

        public void LoadSetup(Anl.IScalarAnalysisSetup setup)
        {
            // A fresh list and data set are made on every load; proxies handed out earlier are not
            // undefined and keep their old descriptors.
            this.proxies = new ArrayList();
            this.dataSet = null;

            if (null != setup)
            {
                DesModels.IDatumDescriptor[] datums = setup.Descriptors;
                this.dataSet = setup.GetDataSetDescriptors();

                for (int i = 0; i < datums.Length; ++i)
                {
                    this.proxies.Add(ScalarSetupProxy.Create(datums[i], this.dataSet));
                }
            }

            // Stored last, so a null setup leaves the list and the data set empty, and later edit
            // calls do nothing and AddDatum returns null.
            this.setup = setup;
        }

        public void ReloadSetup()
        {
            if (null != this.setup)
            {
                LoadSetup(this.setup);
            }
        }

        public void SaveSetup()
        {
            if (null != this.setup)
            {
                ArrayList datums = new ArrayList();

                for (int i=0; i < this.proxies.Count; ++i)
                {
                    ScalarSetupProxy proxy = this.proxies[i] as ScalarSetupProxy;
                    // Only proxies whose datum the data set contains are written, each copied into
                    // a new DatumDescriptor; the others are left out of the saved list.
                    if ((null != proxy) && this.dataSet.Contains(proxy.Datum))
                    {
                        datums.Add(new DesModels.DatumDescriptor(proxy.Datum));
                    }
                }

                this.setup.SetValues((DesModels.IDatumDescriptor[])datums.ToArray(typeof(DesModels.DatumDescriptor)));
            }
        }
        #endregion

        #region Setup access operations

        public ScalarSetupProxy[] Proxies
        {
            get
            {
                // Returns a new array on each call, so reordering it does not change the
                // coordinator's order.
                return (ScalarSetupProxy[])this.proxies.ToArray(typeof(ScalarSetupProxy));
            }
        }
        #endregion

        #region Datum management operations

        public ScalarSetupProxy AddDatum()
        {
            if ((null != this.setup) && (null != this.dataSet))
            {
                // A new datum defaults to the first entry of the data set, or to an empty
                // descriptor when the set is empty.
                DesModels.IDatumDescriptor datum = (this.dataSet.Count > 0) ? this.dataSet[0] : new DesModels.DatumDescriptor();
                ScalarSetupProxy proxy = ScalarSetupProxy.Create(datum, this.dataSet);
                this.proxies.Add(proxy);
                return proxy;
            }
            return null;
        }

        public void RemoveDatumAt(int index)
        {
            if (null != this.setup)
            {
                // An index outside 0 to Count - 1 throws only while a setup is loaded; without
                // one, the call returns silently.
                if ((0 <= index) && (index < this.proxies.Count))
                {
                    ScalarSetupProxy proxy = this.proxies[index] as ScalarSetupProxy;
                    if (null != proxy)
                    {
                        // Undefined before removal, so anything still bound to its name proxy sees
                        // the placeholder and an empty choice list.
                        proxy.Undefine();
                    }
                    this.proxies.RemoveAt(index);
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        public void MoveUpDatum(int index)
        {
            if ((null != this.setup))
            {
                if ((0 <= index) && (index < this.proxies.Count))
                {
                    if (0 < index)
                    {
                        // Reversing the two-element range swaps positions index - 1 and index: [a,
                        // b, c] with index 2 becomes [a, c, b]. Index 0 is already first and is
                        // left alone.
                        this.proxies.Reverse(index - 1, 2);
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        public void MoveDownDatum(int index)
        {
            if ((null != this.setup))
            {
                if ((0 <= index) && (index < this.proxies.Count))
                {
                    if (index < this.proxies.Count - 1)
                    {
                        // Swaps positions index and index + 1; the last element stays where it is.
                        this.proxies.Reverse(index, 2);
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        #endregion
    }
}
