using System;

namespace TORLAFEN
{
  /// <summary>
  /// Base lazy value type
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <typeparam name="TLazyValueTypeTrait"></typeparam>
  public class LazyValue<T, TLazyValueTypeTrait> where TLazyValueTypeTrait: LazyValueTypeTrait<T>, new()
  {
    /// <summary>
    /// One trait per closed type is shared by all instances, so traits must hold no per-value
    /// state.
    /// </summary>
    private static TLazyValueTypeTrait LazyValueTypeTrait = new TLazyValueTypeTrait() ;
    private bool _Calculated;
    private T _Value;
    private Func<T> Func;

    /// <summary>
    /// Value considered to be NAN
    /// </summary>
    public readonly T NaN;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="func">Function used to calculate value</param>
    /// <param name="NaN">NaN Value</param>
    public LazyValue(Func<T> func, T NaN)
    {
      Func = func;
      this.NaN = NaN;
      // Resetting here leaves _Value as the trait's NaN before the first read.
      Reset();
    }

    /// <summary>
    /// Value accessor
    /// </summary>
    public T Value
    {
      get
      {
        // Recomputes while the cached value is NaN per the trait, so a NaN-returning Func runs on
        // every read.
        if ((!_Calculated) || LazyValueTypeTrait.IsNaN(_Value))
        {
          _Value = Func();
          _Calculated = true;
        }
        return _Value;
      }
    }
    /// <summary>
    /// Reset value
    /// </summary>
    public void Reset()
    {
      LazyValueTypeTrait.SetNaN(ref _Value);
      _Calculated = false;
    }

    /// <summary>
    /// User defined conversion operator
    /// </summary>
    /// <param name="lazyValue"></param>
    /// <returns></returns>
    public static implicit operator T(LazyValue<T, TLazyValueTypeTrait> lazyValue)
    {
      // A null lazyValue throws NullReferenceException here.
      return lazyValue.Value;
    }

  }

  /// <summary>
  /// Basic LazyValue type trait
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class LazyValueNoNanTrait<T> : LazyValueTypeTrait<T>
  {
    #region LazyValueTypeTrait<T> Members

    public bool IsNaN(T value)
    {
      return false;
    }

    public void SetNaN(ref T value)
    {
      // do nothing
    }

    #endregion
  }


  public interface LazyValueTypeTrait<T>
  {
    bool IsNaN(T value);
    void SetNaN(ref T value);
  }
}
