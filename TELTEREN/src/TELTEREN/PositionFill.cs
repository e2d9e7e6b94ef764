/*
 * Wraps a native position fill for COM clients as a read-only view. Each getter forwards to the
 * native object, and the source fill and previous position are returned as new Fill and VolPrice
 * wrappers through Converter.Intf.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.API;

namespace TELTEREN
{
	[ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-200762564496")]
    [ComVisible(true)]
	public class PositionFill : IPositionFill
	{
		#region Private Constants, Members and Constructors

		/// <summary>
		/// Leaves _native at its default value, so a derived class must assign it before any getter
		/// forwards to it.
		/// </summary>
		protected PositionFill()
		{ }

		public PositionFill(TORLAFEN.API.PositionFill init)
		{
			this._native = init;
		}

		internal TORLAFEN.API.PositionFill _native;

		#endregion #region Private Constants, Members and Constructors

		#region IPositionFill Members

		public int AbsQuantity
		{ get { return _native.AbsQuantity; } }

		public IFill SourceFill
		{
			get { return Converter.Intf<IFill, TORLAFEN.API.Fill>(_native.SourceFill, Fill => new Fill(Fill)); }
		}

		public IVolPrice SourcePreviousPosition
		{
			get { return Converter.Intf<IVolPrice, TORLAFEN.API.VolPrice>(_native.SourcePreviousPosition, VolPrice => new VolPrice(VolPrice)); }
		}

		#endregion #region IPositionFill Members

		#region IVolPrice Members

		public int Quantity
		{
			get { return _native.Quantity; }
			// The setters exist only because IVolPrice declares them. Quantity and price always
			// come from the native object, and assigning either one always throws.
			set { throw new InvalidOperationException("Quantity cannot be set"); }
		}

		public double Price
		{
			get { return _native.Price; }
			set { throw new InvalidOperationException("Price cannot be set"); }
		}

		#endregion #region IVolPrice Members

		#region Additional Properties & Methods

		public override string ToString()
		{
			return _native.ToString();
		}

		#endregion #region Additional Properties & Methods
	}
}
