/*
 * User account record. Contact, EMail, City and Phone have no Tag, unlike the other fields.
 */
using System;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
  public class User : NamedEntity
  {
    [Tag(3)]
    public string Password;
    [Tag(4)]
    public UserType Type;
    /// <summary>
    /// MinValue is the default until an expiration is assigned.
    /// </summary>
    [Tag(6)]
    public DateTime ExpirationDate = DateTime.MinValue;
    [Tag(7)]
    public bool Active;
    [Tag(8)]
    public int CategoryID;
    [Tag(9)]
    public string CountryCode;
    [Tag(10)]
    public string State;
    public string Contact ;
    public string EMail;
    public string City;
    public string Phone;
  }
}
