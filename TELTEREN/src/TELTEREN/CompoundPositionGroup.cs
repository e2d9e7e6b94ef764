/*
 * Exposes a native compound position group to COM clients as ICompoundPositionGroup. Name, type,
 * ID and the broken flag pass straight through. The owning account and the leg positions are
 * wrapped via Converter.Intf with cached delegates. The open and close timestamps are returned as
 * OLE Automation doubles.
 */
namespace TELTEREN
{
	using System;
	using System.Runtime.InteropServices;
	using TORLAFEN.Data;
	
	//
	// REQUIRED COM INTERFACES
	//
	/// <summary>Summary description for CompoundPositionGroup.</summary>
	[ClassInterface(ClassInterfaceType.None)]    
	[Guid("1037F1D5-1E68-3D4F-B823-2007B8B2E602")]
	[ComVisible(true)]
	public class CompoundPositionGroup : ICompoundPositionGroup
	{
		internal TORLAFEN.API.CompoundPositionGroup _native;
		
		protected CompoundPositionGroup()
		{
		}
		public CompoundPositionGroup(TORLAFEN.API.CompoundPositionGroup init)
		{
			_native = init;
		}
		private static Converter.ConvertDelegate<IAccount, TORLAFEN.API.Account> accountConverter;
		public IAccount Account
		{
			get
			{
				return Converter.Intf(
					_native.Account,
					accountConverter ?? (accountConverter = (TORLAFEN.API.Account Account) =>
					{
						return new Account(
							Account);
					}));
			}
		}
		private static Converter.ConvertDelegate<ICompoundLegPositionList, TORLAFEN.API.CompoundLegPositionList> positionsConverter;
		/// <summary>
		/// Leads to the group's legs. That list in turn wraps each leg as a CompoundLegPosition.
		/// </summary>
		public ICompoundLegPositionList Positions
		{
			get
			{
				return Converter.Intf(
					_native.Positions,
					positionsConverter ?? (positionsConverter = (TORLAFEN.API.CompoundLegPositionList CompoundLegPositionList) =>
					{
						return new CompoundLegPositionList(
							CompoundLegPositionList);
					}));
			}
		}
		public string Name
		{
			get
			{
				return _native.Name;
			}
		}
		public CompoundType Type
		{
			get
			{
				return _native.Type;
			}
		}
		public double Timestamp
		{
			get
			{
				return _native.Timestamp.ToOADate();
			}
		}
		public double CloseTimestamp
		{
			get
			{
				// Converted the same way as Timestamp. Whatever DateTime the native group holds is
				// converted as is, with no special case here.
				return _native.CloseTimestamp.ToOADate();
			}
		}
		public bool Broken
		{
			get
			{
				return _native.Broken;
			}
		}
		public int ID
		{
			get
			{
				return _native.ID;
			}
		}
		public override string ToString()
		{
			return _native.ToString();
		}
	}
}
