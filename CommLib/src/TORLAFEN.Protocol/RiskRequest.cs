/*
 * Tagged message types for risk-limit traffic. RiskRequest is an envelope with slots for detail,
 * admin and provider requests and a response, and these carry lists of RiskLimitDetail rows.
 * RiskLimitKey keeps only the identifying fields of a detail, so limits can be matched, and GetKey
 * plus the key-taking constructor convert between the two. All are hidden from editor browsing.
 */
namespace TORLAFEN.Protocol
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Text;

	using TORLAFEN.Data;

	using ProtoSharp.Core;
	
	#region RiskRequest

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RiskRequest
	{
		[Tag(1)]
		public RiskDetailRequest DetailsRequest;
		[Tag(2)]
		public RiskAdminRequest AdminRequest;
		[Tag(3)]
		public RiskProviderRequest ProviderRequest;

		[Tag(4)]
		public RiskResponse Response;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RiskDetailRequest
	{
		[Tag(1)]
		public RiskDetailRequestType Type;
		[Tag(2)]
		public List<RiskLimitDetail> Data;

	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RiskProviderRequest
	{
		[Tag(1)]
		public bool IsUpload;
		[Tag(2)]
		public List<RiskLimitDetail> Data;
		public int ProviderId;
		[Tag(3)]
		public bool IsEqualRiskData;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RiskResponse
	{
		[Tag(1)]
		public List<RiskLimitDetail> Data;

		[Tag(2)]
		public List<AccountRiskLimit> AccountRiskLimits;
		[Tag(3)]
		public List<ContractRiskLimit> ContractRiskLimits;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RiskAdminRequest
	{
		[Tag(1)]
		public bool IsLock;
		[Tag(2)]
		public bool IsLiq;
		[Tag(3)]
		public List<RiskLimitDetail> Data;
	}
	#endregion

	#region RiskKeys

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RiskLimitKey
	{
		/// <summary>
		/// Copies only the identifying fields, so details that differ only in values, IsVirtual or
		/// Submitter give equal keys.
		/// </summary>
		public RiskLimitKey(RiskLimitDetail detail)
		{
			this.AccountId = detail.AccountId;
			this.ContractId = detail.ContractId;
			this.ContractKind = detail.ContractKind;
			this.Type = detail.Type;
			this.ProviderId = detail.ProviderId;
			this.ExchangeId = detail.ExchangeId;
			this.Underlying = detail.Underlying;
		}

		public RiskLimitKey()
		{
		}

		[Tag(1)]
		public int? AccountId;
		[Tag(2)]
		public int? ContractId;
		[Tag(3)]
		public ContractKind? ContractKind;
		[Tag(4)]
		public LimitType Type;
		[Tag(5)]
		public int ProviderId;
		[Tag(6)]
		public int? ExchangeId;
		[Tag(7)]
		public string Underlying;

		/// <summary>
		/// All seven fields must match, and the runtime types must be identical, so a subclass
		/// never equals a base key. Nullable fields match when both are null, and Underlying
		/// compares by string content.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if (this.GetType() != obj.GetType()) //this will never be null
				return false;

			RiskLimitKey key = (RiskLimitKey)obj;
			if (this.AccountId == key.AccountId && this.ContractId == key.ContractId &&
				this.ContractKind == key.ContractKind && this.Type == key.Type && this.ProviderId == key.ProviderId && 
				this.ExchangeId == key.ExchangeId && this.Underlying == key.Underlying)
				return true;

			return false;
		}

		/// <summary>
		/// Hashes only AccountId, which agrees with Equals because equal keys share AccountId. The
		/// cost is that all keys for one account, and all keys without an account, share a hash
		/// value.
		/// </summary>
		public override int GetHashCode()
		{
			return this.AccountId.GetHashCode(); 
		}

		/// <summary>
		/// Always starts with provider and limit type, then adds each nullable part only if set.
		/// ProviderId 2 with AccountId 7 gives "ProviderId: 2, Limit: &lt;Type&gt;, AccountId: 7".
		/// </summary>
		public override string ToString()
		{
			StringBuilder toReturn = new StringBuilder();
			
			toReturn.AppendFormat("ProviderId: {0}", ProviderId);

			toReturn.AppendFormat(", Limit: {0}", Type);

			if (AccountId != null)
			{
				toReturn.AppendFormat(", AccountId: {0}", AccountId.Value);
			}
			
			if (ContractId != null)
			{
				toReturn.AppendFormat(", ContractId: {0}", ContractId.Value);
			}
			

			if (ContractKind != null)
			{
				toReturn.AppendFormat(", ContractKind: {0}", ContractKind.Value);
			}

			if (ExchangeId != null)
			{
				toReturn.AppendFormat(", ExchangeId: {0}", ExchangeId.Value);
			}

			if (Underlying != null)
			{
				toReturn.AppendFormat(", UnderlyingId: {0}", Underlying);
			}

			return toReturn.ToString();
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RiskLimitDetail
	{
		[Tag(1)]
		public LimitType Type;
		[Tag(2)]
		public int ProviderId;
		[Tag(3)]
		public Nullable<int> AccountId;
		[Tag(4)]
		public Nullable<int> ContractId;
		[Tag(5)]
		public Nullable<ContractKind> ContractKind;
		[Tag(6)]
		public Nullable<int> ExchangeId;
		[Tag(7)]
		public Nullable<double> ApproveValue;
		[Tag(8)]
		public Nullable<double> NewValue;	//used only in administration of risk limit
		[Tag(9)]
		public Nullable<double> Value;
		[Tag(10)]
		public bool IsVirtual;
		[Tag(11)]
		public string Underlying;
		[Tag(12)]
		public string Submitter;

		public RiskLimitKey GetKey()
		{
			return new RiskLimitKey(this);
		}

		
		//Serializable needs empty constructor
		public RiskLimitDetail()
		{ 
		}

		/// <summary>
		/// Rebuilds a detail from a key plus the three values; IsVirtual and Submitter keep their
		/// defaults.
		/// </summary>
		public RiskLimitDetail(RiskLimitKey key, double? value, double? newValue, double? approveValue)
		{
			AccountId = key.AccountId;
			ContractId = key.ContractId;
			ContractKind= key.ContractKind;
			Type = key.Type;
			ProviderId = key.ProviderId;
			ExchangeId = key.ExchangeId;
			Underlying = key.Underlying;
			Value = value;
			NewValue = newValue;
			ApproveValue = approveValue;
		}

		/// <summary>
		/// True when only the account is set among the scope fields, with a null or empty
		/// Underlying counting as unset; Type and ProviderId are ignored.
		/// </summary>
		public bool IsOnlyAccountLimit()
		{
			return AccountId != null && ContractId == null && ContractKind == null && ExchangeId == null && string.IsNullOrEmpty(Underlying);
		}

		/// <summary>
		/// Mirror of the account check: ContractId is the only scope field set.
		/// </summary>
		public bool IsOnlyContractLimit()
		{
			return AccountId == null && ContractId != null && ContractKind == null && ExchangeId == null && string.IsNullOrEmpty(Underlying);
		}
	}

	
	#endregion
}
