/*
 * Shared helpers the wrappers use to turn native objects into COM wrappers, mapping null to null
 * and null strings to empty strings.
 */
using System;

namespace TELTEREN
{
  static class Converter
  {
    /// <summary>
    /// Converts element by element into a new array of the same length; a null input array throws.
    /// </summary>
    static public Interface[] Array<Interface, T>(T[] ts, ConvertDelegate<Interface, T> converter)
    {
      Interface[] tis = new Interface[ts.Length];
      for (int i = 0; i < ts.Length; ++i)
      {
        tis[i] = converter(ts[i]);
      }
      return tis;
    }
    internal static Interface Intf<Interface, T>(T value, ConvertDelegate<Interface, T> converter)
    {
      // The object cast lets the null test compile for an unconstrained T; for a value type T it
      // is never true.
      if ((object)value == null)
      {
        return default(Interface);
      }
      return converter(value);
    }
    internal static string CheckNull(string value)
    {
      return (value == null) ? string.Empty : value;
    }
    public delegate Interface ConvertDelegate<Interface, T>(T t);
  }
}
