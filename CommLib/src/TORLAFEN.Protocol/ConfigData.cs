/*
 * Tagged bundle of configuration lists (categories, pit groups, channels, pit routes, fees,
 * routes) plus an OsmAlgoList string; the tags start at 101 and skip 105.
 */
namespace TORLAFEN.Protocol
{
	using System.Collections.Generic;

	using TORLAFEN.Data;

	using ProtoSharp.Core;

	public class ConfigData
	{
		[Tag(101)]
		public List<Category> Categories;
		[Tag(102)]
		public List<PitGroup> PitGroups;
		[Tag(103)]
		public List<Channel> Channels;
		[Tag(104)]
		public List<PitRoute> PitRoutes;
		[Tag(106)]
		public List<ContractFee> ContractFees;
		[Tag(107)]
		public List<Route> Routes;
		[Tag(108)]
		public string OsmAlgoList;
	}
}
