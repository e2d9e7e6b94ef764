/*
 * Lets COM clients ask a native algorithm list to validate a root order or an order draft,
 * unwrapping each COM wrapper to its native object before the call.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.API.OSM.Info;

namespace TELTEREN
{
    [ClassInterface(ClassInterfaceType.None),
    Guid("1037F1D5-1E68-3D4F-B823-2007C42BECB5"),
    ComVisible(true)]
    public class IAlgoList : IIAlgoList
    {
        internal TORLAFEN.API.OSM.Info.IAlgoList _native;

        protected IAlgoList() { }
        public IAlgoList(TORLAFEN.API.OSM.Info.IAlgoList init) { _native = init; }

        /// <summary>
        /// The cast requires this assembly's Order wrapper; any other IOrder implementation raises
        /// InvalidCastException before validation runs.
        /// </summary>
        public void ValidateRootOrder(IOrder rootOrder) { _native.ValidateRootOrder(((Order) rootOrder)._native); }

        public void ValidateRootDraft(IOrderDraft draft) { _native.ValidateRootDraft(((OrderDraft) draft)._native); }
    }
}
