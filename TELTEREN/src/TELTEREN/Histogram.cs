/*
 * Wraps a native volume histogram for COM, passing counts, totals, the weighed average and the
 * per-index and per-price lookups straight through to it.
 */
using System;

namespace TELTEREN
{
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-20072A6296B2")]
	public class Histogram : IHistogram
	{
		internal TORLAFEN.API.Histogram _native;
		protected Histogram() { }
		public Histogram(TORLAFEN.API.Histogram init)
		{
			_native = init;
		}

		public int Count
		{
			get { return _native.Count; }
		}
		public int TotalVolume
		{
			get { return _native.TotalVolume; }
		}
		public double WeighedAverage
		{
			get { return _native.WeighedAverage; }
		}
		public int MaxVolume
		{
			get { return _native.MaxVolume; }
		}

		/// <summary>
		/// Index-based reads go unchanged to the native histogram, so the valid index range and the
		/// out-of-range behaviour belong to it; GetVolumeAtPrice looks up by price value instead.
		/// </summary>
		public float GetPriceAt(int index) { return _native.GetPriceAt(index); }
		public int GetVolumeAt(int index) { return _native.GetVolumeAt(index); }
		public int GetVolumeAtPrice(float price) { return _native.GetVolumeAtPrice(price); }

		public override string ToString() { return _native.ToString(); }
	}
}
