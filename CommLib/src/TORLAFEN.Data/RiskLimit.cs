/*
 * Serializable risk data: ID-ordered risk limits and per-account SPAN initial and maintenance
 * margins, all hidden from editor browsing.
 */
#pragma warning disable 1591
using System;
using System.Xml.Serialization;
using System.ComponentModel;

using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IDRiskLimit : IDEntity, IComparable<IDRiskLimit>
    {
        [Tag(10)]
        public RiskLimitsType LimitType;

        /// <summary>
        /// Orders limits by ID alone, so sorting a list of them gives ascending IDs.
        /// </summary>
        public int CompareTo(IDRiskLimit other)
        {
            return ID.CompareTo(other.ID);
        }
    }

    /// <summary>
    /// Adds no fields; because account and contract limits are separate types, they would get
    /// separate Cache&lt;int, T&gt; stores.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AccountRiskLimit : IDRiskLimit
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ContractRiskLimit : IDRiskLimit
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SpanMargin
    {
        [Tag(1)]
        public int AccountID;

        [Tag(2)]
        public double Initial;

        [Tag(3)]
        public double Maintenance;

        public override string ToString()
        {
            return string.Format("{0} Initial: {1} Maintenance: {2}", AccountID, Initial, Maintenance);
        }
    }
}
