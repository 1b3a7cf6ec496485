/*
 * Holds one chosen datum together with the descriptor set it may be picked from, and exposes it to
 * the user interface as a name proxy whose choices are that set. While undefined, the proxy reads
 * a fresh empty descriptor, offers an empty choice list and ignores new values, so bound controls
 * keep working after Undefine.
 */
using System;
using GuiComp = Agilent.BELDEREX.GuiModels.Composition;
using GuiBind = Agilent.BELDEREX.GuiModels.Applications;
using Desc = Agilent.BELDEREX.GuiModels;
using DesModels = Agilent.BELDEREX.DataModels;
using Anl = Agilent.BELDEREX.Analysis.Methods.ServiceInterface;


namespace Agilent.BELDEREX.Analysis.Operation
{
    public class ScalarSetupProxy : GuiComp.ParamProxy, GuiBind.IScalarOutputParamProxy, IDisposable
    {
        #region Definition operations.

        public static ScalarSetupProxy Create(DesModels.IDatumDescriptor datum, DesModels.IDatumDescriptorSet descriptors)
        {
            Throw.ForNullArgs(datum, descriptors);
            ScalarSetupProxy proxy = new ScalarSetupProxy();
            // Create is Define on a new instance, so the returned proxy is already defined.
            proxy.Define(datum, descriptors);
            return proxy;
        }

        public void Define(DesModels.IDatumDescriptor datum, DesModels.IDatumDescriptorSet descriptors)
        {
            Throw.ForNullArgs(datum, descriptors);
            this.datum       = datum;
            this.descriptors = descriptors;
        }

        public void Undefine()
        {
            this.datum = null;
            this.descriptors = null;
        }
        #endregion

        #region Proxied operations.

        public bool Defined
        {
            get { return (null != this.datum); }
        }

        public DesModels.IDatumDescriptor Datum
        {
            get { return this.datum; }
        }

        private DesModels.IDescriptor GetDatum()
        {
            return (null != this.datum) ? this.datum : new DesModels.DatumDescriptor();
        }
        private void SetDatum(DesModels.IDescriptor value)
        {
            // A value not found in the descriptor set is ignored. The stored reference is the
            // set's own element at the found index, not the caller's object.
            if ((null != this.datum) && this.descriptors.Contains(value))
            {
                int i = this.descriptors.IndexOf(value);
                this.datum = this.descriptors[i];
            }
        }
        private DesModels.IDescriptorSet EnumDatum()
        {
            return (null != this.datum) ? this.descriptors : new DesModels.DatumDescriptorSet();
        }

        public Desc.IDescriptorProxy NameProxy
        {
            get
            {
                // Built once on first use. Its delegates stay bound to this instance, so later
                // Define or Undefine calls change what it reads without rebuilding it.
                if (null == this.datumProxy)
                {
                    this.datumProxy = new Desc.DescriptorProxy(
                        new Desc.DescriptorProxy.SetValueMethod(this.SetDatum),
                        new Desc.DescriptorProxy.GetValueMethod(this.GetDatum),
                        null,
                        null,
                        new Desc.DescriptorProxy.EnumeratingMethod(this.EnumDatum)
                    );
                }
                return this.datumProxy;
            }
        }
        #endregion

        #region Object's internals & Object initialization.

        /// <summary>
        /// Null while undefined; Defined and the get, set and enumerate callbacks all test this
        /// field.
        /// </summary>
        private DesModels.IDatumDescriptor    datum;
        private DesModels.IDatumDescriptorSet descriptors;
        private Desc.DescriptorProxy datumProxy;

        public ScalarSetupProxy()
        {
            this.datum       = null;
            this.descriptors = null;
            this.datumProxy  = null;
        }
        #endregion
    }
}
