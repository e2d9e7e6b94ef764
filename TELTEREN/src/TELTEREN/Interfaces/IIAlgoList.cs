/*
 * Validates a root order or a root order draft for COM clients.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IIAlgoList
    {
        void ValidateRootOrder(IOrder rootOrder);
        void ValidateRootDraft(IOrderDraft draft);
    }
}
