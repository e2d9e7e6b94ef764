/*
 * Tagged request and response types for contract queries. A ContractRequest carries a base
 * contract ID with slots for symbol lookup, info or contract creation, and each response type
 * echoes its request alongside the results.
 */
namespace TORLAFEN.Protocol
{
	using System;
	using System.Collections.Generic;

	using TORLAFEN.Data;

	using ProtoSharp.Core;


	public class ContractRequest
	{
		[Tag(1)]public int BaseContractID;
		[Tag(2)]public SymbolLookupCriteria SymbolLookup;
		[Tag(3)]public InfoRequest Info;
		[Tag(4)]public CreateContractRequest CreateContract;
	}

	public class OsmAlgoListRequest
	{
		[Tag(1)]public bool Dummy;
	}

	public class InfoRequest
	{
		[Tag(1)]public InfoRequestType Type;
		[Tag(2)]public int ContractID;
	}

	public class SymbolLookupResponse
	{
		[Tag(1)]public SymbolLookupCriteria Request;
		[Tag(2)]public List<Contract> Contracts;
		[Tag(3)]public List<BaseContract> BaseContracts;
	}

	public class InfoResponse
	{
		[Tag(1)]public InfoRequest Request;
		[Tag(2)]public QuoteDetails QuoteDetails;
		[Tag(3)]public IndexInfo IndexInfo;
	}

	public class CreateContractRequest
	{
		[Tag(1)]
		public int RequestID;
		[Tag(2)]
		public Contract Contract;
	}

	/// <summary>
	/// Inherits the request's fields, so a reply returns the RequestID together with the resulting
	/// Contract.
	/// </summary>
	public class CreateContractResponse : CreateContractRequest
	{
	}

	public class ClientSyncRequest
	{
		[Tag(1)]public LoggedUserSessionCommand UserSessionCommand;
	}
}
