using System;
using System.Collections.Generic;

namespace TORLAFEN
{
  /// <summary>
  /// Object comparer based on user-provided delegates
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class ObjectEqualityComparer<T>: IEqualityComparer<T>
  {
    private Func<T, int> _getHashCode;
    private Func<T, T, bool> _equals;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="equals"></param>
    /// <param name="getHashCode"></param>
    public ObjectEqualityComparer(Func<T, T, bool> equals, Func<T, int> getHashCode)
    {
      // Items that equal under equals must hash alike, or Dictionary and HashSet lookups miss.
      _equals = equals;
      // Null delegates are stored as given and throw only when called.
      _getHashCode = getHashCode;
    }
    #region IEqualityComparer<T> Members

    /// <summary>
    /// Evaluates equality
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public bool Equals(T x, T y)
    {
      return _equals(x, y);
    }

    /// <summary>
    /// Gets hashcode
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public int GetHashCode(T obj)
    {
      return _getHashCode(obj);
    }

    #endregion
  }
}
