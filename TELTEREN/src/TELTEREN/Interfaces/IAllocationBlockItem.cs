/*
 * One account entry in an allocation block; Lots is writable and everything else is read-only.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IAllocationBlockItem
    {
        int Lots { get; set; }
        IAccount Account { get; }
        bool Valid { get; }
        int Index { get; }
        string Name { get; }
        int ID { get; }

        new string ToString();
    }
}
