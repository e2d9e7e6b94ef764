using System;

namespace TORLAFEN
{
  /// <summary>
  /// Specialized LazyValue for Double type. NaN are considered invalid
  /// </summary>
  public class LazyValueDouble : LazyValue<double, LazyValueDoubleTrait>
  {
    /// <summary>
    /// Func is called again on every read until it returns a non-NaN number.
    /// </summary>
    public LazyValueDouble(Func<double> func)
      : base(func, Double.NaN)
    {
    }
  }

  /// <summary>
  /// Specialized LazyValue for Int type. 
  /// </summary>
  public class LazyValueInt : LazyValue<int>
  {
    public LazyValueInt(Func<int> func)
      : base(func)
    {
    }
  }

}
