/*
 * A compound position group as seen by COM: account, leg positions, name, compound type, open and
 * close timestamps, a broken flag and numeric ID.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ICompoundPositionGroup
    {
        IAccount Account { get; }
        ICompoundLegPositionList Positions { get; }
        string Name { get; }
        CompoundType Type { get; }
        double Timestamp { get; }
        double CloseTimestamp { get; }
        bool Broken { get; }
        int ID { get; }
        new string ToString();
    }
}
