/*
 * Creates operation-control editors for objects that implement IOperationControlPlugin. Test
 * decides whether a target qualifies, and Create uses Test as a gate before it builds a new
 * OperationControlEditor for the cast plugin.
 */
using System.Windows.Forms;

using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Nls;
using Agilent.BELDEREX.Scripting.Operation;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;


namespace Agilent.BELDEREX.Analysis.Operation
{
    public class OperationControlEditorProvider: IObjectGuiMediatorProvider
    {
        #region Methods used in Creator

        /// <summary>
        /// Creates OperationControlEditor.
        /// </summary>
        private OperationControlEditor CreateEditor(IOperationControlPlugin argPlugin)
        {
            return new OperationControlEditor(argPlugin);
        }

        #endregion

        #region IObjectMediatorProvider methods and independent descripted members

        public IObjectGuiMediator Create(object target)
        {
            // An unsupported target yields null instead of an exception. This includes a null
            // target, because the is test fails on null. Every accepted target gets a new editor.
            if (!Test(target)) return null;

            IOperationControlPlugin plugin = target as IOperationControlPlugin;
            return CreateEditor(plugin);
        }

        public bool Test(object target)
        {
            return target is IOperationControlPlugin;
        }
        #endregion


    }
}
