using System;
using Agilent.BELDEREX.Nls;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    #region Data models

    #region Proxy style data leafs and leaf holder

    /// <summary>
    /// Holds the proxies for OperationControlPane.
    /// </summary>
    public class OperationControlProxy
    {
        /// <summary>
        /// The plugin whose Nop flag backs Enabled.
        /// </summary>
        IOperationControlPlugin plugin;
        /// <summary>
        /// Constructs itself.
        /// </summary>
        /// <param name="argPlugin">
        /// The target plugin.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <p> <c>argPlugin</c> is null.</p>
        /// </exception>
        public OperationControlProxy(IOperationControlPlugin argPlugin)
        {
            if (argPlugin == null) throw new ArgumentNullException();
            plugin = argPlugin;
        }

        /// <summary>
        /// Inverse mapping of the plugin's Nop flag. For example, Nop true reads as Enabled false,
        /// and setting Enabled to true stores Nop false.
        /// </summary>
        internal bool Enabled
        {
            get
            {
                return !(plugin.Nop);
            }
            set
            {
                plugin.Nop = !value;
            }
        }
    }
    #endregion

    #region Leaf holder
    /// <summary>
    /// A holder for the proxies of OperationControlPane.
    /// </summary>
    public class OperationControlProxySuite
    {
        #region Contents
        /// <summary>
        /// The proxy of OperationControlPane.
        /// </summary>
        private OperationControlProxy operationControl;
        #endregion C#Wrapper

        #region Constructor
        /// <summary>
        /// Constructs itself.
        /// </summary>
        /// <param name="plugin">
        /// The target plugin.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <p><c>plugin</c> is null.</p>
        /// </exception>
        public OperationControlProxySuite(IOperationControlPlugin plugin)
        {
            if (plugin == null) throw new ArgumentNullException();
            // One suite wraps exactly one proxy over the same plugin. The earlier null check
            // ensures the proxy constructor never throws here.
            operationControl = new OperationControlProxy(plugin);
        }
        #endregion

        #region Getters
        internal OperationControlProxy OperationControl
        {
            get
            {
                return operationControl;
            }
        }
        #endregion
    }
    #endregion
    #endregion
}
