/*
 * LazyValue<T> never treats a result as invalid, so it computes once until Reset. The double trait
 * marks NaN invalid, so a NaN result is recomputed on every read.
 */
using System;

namespace TORLAFEN
{
  /// <summary>
  /// Wraps lazy value calculation. Checks value for SANITY
  /// </summary>
  public class LazyValue<T>: LazyValue<T, LazyValueNoNanTrait<T>>
  {
    public LazyValue(Func<T> func) : base(func, default(T)) { }
  }

  public class LazyValueDoubleTrait : LazyValueTypeTrait<double>
  {

    #region LazyValueTypeTrait<double> Members

    public bool IsNaN(double value)
    {
      return Double.IsNaN(value);
    }

    /// <summary>
    /// Reset calls this so the next read recomputes.
    /// </summary>
    public void SetNaN(ref double value)
    {
      value = Double.NaN;
    }

    #endregion
  }
}
