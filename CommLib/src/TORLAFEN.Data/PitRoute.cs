namespace TORLAFEN.Data
{
	using System;
	using System.Collections.Generic;

	using ProtoSharp.Core;

	/// <summary>Pit route data class.</summary>
	public class PitRoute : IDEntity
	{
		/// <summary>
		/// The Tag number, not the field name, identifies each field when serialized, so
		/// renumbering a tag breaks exchange with peers built against the old numbers.
		/// </summary>
		[Tag(2)]
		public string Name;			// route name to be displayed
		[Tag(3)]
		public int BaseContractID;	// base contract ID
		[Tag(4)]
		public int AccountID;		// account ID (base account)
		[Tag(5)]
		public int PitGroupID;
		[Tag(6)]
		public int ClearingHouseID;
		[Tag(7)]
		public TimeSpan TimeFrom;	// from time
		[Tag(8)]
		public TimeSpan TimeTo;		// to time
		
		/// <summary>Check if this route is active at time specified.
		/// If route start time is equal to route end time (including zero intervals)
		/// the route is considered 24x7 active.
		/// </summary>
		/// <param name="time">Time to check the route validity.</param>
		/// <returns>True if active otherwise false.</returns>
		public bool CheckTime(TimeSpan time)
		{
			if(TimeFrom == TimeTo)
				return true; // 24x7
			// This is a same-day window: the start is inclusive and the end exclusive, so with
			// 9:30 to 17:00 the route is inactive at exactly 17:00.
			if(TimeFrom < TimeTo) // 9:30am...5pm
				return  TimeFrom <= time && time < TimeTo;
			// This window wraps midnight. For example, 19:00 to 07:00 is active at 23:00 and
			// 06:59, but not at 07:00 or 12:00.
			return TimeFrom <= time || time < TimeTo; // 7pm ... 7am
		}
		
		/// <summary>
		/// Keys order by base contract, then account, then clearing house, and compare equal only
		/// when all three match.
		/// </summary>
		public class Key : IComparable
		{
			public int BaseContractID;
			public int AccountID;
			public int ClearingID;
			
			public Key(int bcID, int accID, int chID)
			{
				this.BaseContractID = bcID;
				this.AccountID = accID;
				this.ClearingID = chID;
			}
			
			public int CompareTo(object obj)
			{
				Key other = obj as Key;
				int res = Comparer<int>.Default.Compare(BaseContractID, other.BaseContractID);
				if(res == 0)
					res = Comparer<int>.Default.Compare(AccountID, other.AccountID);
				if(res == 0)
					res = Comparer<int>.Default.Compare(ClearingID, other.ClearingID);
				return res;
			}
		}

		public Key GetKey()
		{
			// Name, PitGroupID and the time window are not part of the key, so routes that differ
			// only in those compare equal.
			return new Key(BaseContractID, AccountID, ClearingHouseID);
		}

	} //PitRoute class
}
