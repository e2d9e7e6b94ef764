/*
 * Wraps a native list of compound-leg positions for COM clients as ICompoundLegPositionList,
 * exposing the count, the first item and lookups by contract or by int. Each item the native list
 * returns is wrapped in a CompoundLegPosition through Converter.Intf, with a delegate cached in a
 * static field on first use.
 */
namespace TELTEREN
{
	using System;
	using System.Runtime.InteropServices;
	
	//
	// REQUIRED COM INTERFACES
	//
	/// <summary>Summary description for CompoundLegPositionList.</summary>
	[ClassInterface(ClassInterfaceType.None)]    
	[Guid("1037F1D5-1E68-3D4F-B823-2007D6C36CF1")]
	[ComVisible(true)]
	public class CompoundLegPositionList : ICompoundLegPositionList
	{
		/// <summary>
		/// Set only by the public constructor. The protected one leaves it null, so a subclass must
		/// assign it.
		/// </summary>
		internal TORLAFEN.API.CompoundLegPositionList _native;
		
		protected CompoundLegPositionList()
		{
		}
		public CompoundLegPositionList(TORLAFEN.API.CompoundLegPositionList init)
		{
			_native = init;
		}
		private static Converter.ConvertDelegate<ICompoundLegPosition, TORLAFEN.API.CompoundLegPosition> firstConverter;
		public ICompoundLegPosition First
		{
			get
			{
				return Converter.Intf(
					_native.First,
					firstConverter ?? (firstConverter = (TORLAFEN.API.CompoundLegPosition CompoundLegPosition) =>
					{
						return new CompoundLegPosition(
							CompoundLegPosition);
					}));
			}
		}
		public int Count
		{
			get
			{
				return _native.Count;
			}
		}
		public override string ToString()
		{
			return _native.ToString();
		}
		private static Converter.ConvertDelegate<ICompoundLegPosition, TORLAFEN.API.CompoundLegPosition> itemByContractConverter;
		public ICompoundLegPosition Item(
			IContract contract)
		{
			// The argument must be this library's Contract class, because its wrapped native
			// contract is the indexer key. Any other IContract implementation throws
			// InvalidCastException.
			return Converter.Intf(
				_native[((Contract)contract)._native],
				itemByContractConverter ?? (itemByContractConverter = (TORLAFEN.API.CompoundLegPosition CompoundLegPosition) =>
				{
					return new CompoundLegPosition(
						CompoundLegPosition);
				}));
		}
		private static Converter.ConvertDelegate<ICompoundLegPosition, TORLAFEN.API.CompoundLegPosition> itemByIndexConverter;
		public ICompoundLegPosition Item(
			int index)
		{
			// The int goes to the native indexer unchanged, with no range check in this method.
			return Converter.Intf(
				_native[
					index],
				itemByIndexConverter ?? (itemByIndexConverter = (TORLAFEN.API.CompoundLegPosition CompoundLegPosition) =>
				{
					return new CompoundLegPosition(
						CompoundLegPosition);
				}));
		}
	}
}
