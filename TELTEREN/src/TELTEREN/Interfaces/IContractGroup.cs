/*
 * A named group of contracts and their base contracts with a numeric ID, exposed to COM.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IContractGroup
    {
        IContractList Contracts { get; }
        IBaseContractList BaseContracts { get; }
        string Name { get; }
        int ID { get; }

        /// <summary>
        /// returns Name
        /// </summary>
        /// <returns></returns>
        new string ToString();
    }
}
