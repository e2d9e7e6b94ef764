using System;
using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN
{
  /// <summary>
  /// Pair of objects class
  /// Can be used to store key/value pair or in the place of tuples
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <typeparam name="U"></typeparam>
  public class Pair<T, U> : IComparable<Pair<T, U>>, IEquatable<Pair<T, U>>
  {
    /// <summary>
    /// Left object
    /// </summary>
    public readonly T Left;
    /// <summary>
    /// Right object
    /// </summary>
    public readonly U Right;
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    public Pair(T left, U right)
    {
      Left = left;
      Right = right;
    }

    #region IComparable<Pair<T,U>> Members

    /// <summary>
    /// CopmpareTo implementation 
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public int CompareTo(Pair<T, U> other)
    {
      // Orders by Left, then Right: <1,9> sorts before <2,0>, and <1,5> before <1,7>.
      int res = Comparer<T>.Default.Compare(Left, other.Left);
      if (res == 0)
        return Comparer<U>.Default.Compare(Right, other.Right);
      return res;      
    }
    #endregion
    /// <summary>
    /// Evaluate equality on pair values
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool Equals(Pair<T, U> other)
    {
      // Equality comes from Comparer.Default, so non-comparable types can throw ArgumentException;
      // a null other throws NullReferenceException.
      return CompareTo(other) == 0;
    }
    /// <summary>
    /// Sums up hash code of the object placed in the pair
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
      // XOR makes <a,b> and <b,a> collide and <3,3> hash to 0.
      return (Left == null ? 0 : Left.GetHashCode()) ^ (Right == null ? 0 : Right.GetHashCode());
    }
    /// <summary>
    /// Evaluates equality on pair values
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
      // An intPair equals a plain Pair<int,int> holding the same values.
      Pair<T, U> other = obj as Pair<T, U>;
      return other != null && Equals(other);
    }
    /// <summary>
    /// Convert to string
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      return String.Format("<{0},{1}>", Left, Right) ;
    }
  }


  /// <summary>
  /// Pair of integers
 /// </summary>
 public class intPair : Pair<int, int>, IComparable<intPair>, IEquatable<intPair>
  {
	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="left"></param>
	/// <param name="right"></param>
	public intPair(int left, int right)
	  : base(left, right)
	{
	}

	#region IComparable<intPair> Members

	/// <summary>
	/// CompareTo implementation for instPair
	/// </summary>
	/// <param name="other"></param>
	public int CompareTo(intPair other)
	{
	  // Defers to the base, so intPair orders exactly like Pair<int,int>.
	  return base.CompareTo(other);
	}
	#endregion

	#region IEquatable<intPair> Members
	/// <summary>
	/// Evalutes equality
	/// </summary>
	/// <param name="other"></param>
	/// <returns></returns>
	public bool Equals(intPair other)
	{
	  return base.Equals(other);
	}

	#endregion
  }
}
