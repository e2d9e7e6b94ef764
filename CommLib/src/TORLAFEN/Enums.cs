using System;

namespace TORLAFEN
{
  /// <summary>
  /// Set of enum helper functions
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public static class Enum<T>
  {
    /// <summary>
    /// Get enum values
    /// </summary>
    /// <returns></returns>
    public static T[] GetValues()
    {
      // Throws ArgumentException when T is not an enum type.
      return (T[])Enum.GetValues(typeof(T));
    }
    /// <summary>
    /// Parse enum
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    public static T Parse(string val)
    {
      return (T)Enum.Parse(typeof(T), val);
    }

    /// <summary>
    /// Parse enum with ignore case option
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    public static T ParseNoCase(string val)
    {
      return (T)Enum.Parse(typeof(T), val, true);
    }
    /// <summary>
    /// Try parse with ignore case option
    /// </summary>
    /// <param name="val"></param>
    /// <param name="ignorecase"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    public static bool TryParse(string val, bool ignorecase, out T result)
    {
      // Matches member names only, so numeric strings fail here though Parse accepts them. A null
      // val never matches.
      foreach (T e in GetValues())
      {
        if (string.Compare(val, e.ToString(), ignorecase) == 0)
        {
          result = e;
          return true;
        }
      }
      result = default(T);
      return false;
    }

    /// <summary>
    /// Parse enum returning default value on fail
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    public static T ParseDefault(string val)
    {
      try
      {
        // Null, empty or unknown input yields default(T), the zero value, even if no member is
        // zero.
        return (T)Enum.Parse(typeof(T), val, true);
      }
      catch
      {
        return default(T);
      }
    }

    /// <summary>
    /// Gets maximum enum value
    /// </summary>
    /// <returns></returns>
    public static T GetMaxValue()
    {
      // An enum with no members returns Int32.MinValue as T.
      int maxval = Int32.MinValue;
      int val;
      foreach (T e in GetValues())
      {
        // Unboxing to int works only for int-backed enums; others throw InvalidCastException.
        val = (int)(object)e;
        if (maxval < val)
          maxval = val;
      }
      return (T)(object)maxval;
    }

  }

}
