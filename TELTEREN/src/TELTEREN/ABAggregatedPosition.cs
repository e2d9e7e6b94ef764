/*
 * Wraps a native TORLAFEN.API aggregated position for COM clients. Every property reads the
 * wrapped object on each call; Date is converted to an OLE Automation double, and Contract is
 * wrapped as a COM Contract.
 */
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    /// <summary>
    /// With ClassInterfaceType.None, COM sees only IABAggregatedPosition, and the fixed Guid keeps
    /// the CLSID constant.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-2007F11DF494")]
    public class ABAggregatedPosition : IABAggregatedPosition
    {
        internal TORLAFEN.API.ABAggregatedPosition _native;

        protected ABAggregatedPosition()
        {
        }

        public ABAggregatedPosition(TORLAFEN.API.ABAggregatedPosition init)
        {
            _native = init;
        }

        public IContract Contract
        {
            get
            {
                return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.Contract, delegate (TORLAFEN.API.Contract Contract)
                {
                    return new Contract(Contract);
                });
            }
        }

        public int Quantity
        {
            get { return _native.Quantity; }
        }

        public double Price
        {
            get { return _native.Price; }
        }

        public double Date
        {
            // An OLE date counts whole days since its epoch and adds the time of day as a
            // fraction, so 6 PM adds .75.
            get { return _native.Date.ToOADate(); }
        }

        public override string ToString()
        {
            return _native.ToString();
        }
    }
}
