/*
 * Plain data records for user sessions, channels, relations, statuses, properties, groups,
 * software and subscriptions. Each field carries a ProtoSharp Tag number that identifies it when
 * the record is serialized. Only ClientKey and UserSoftware add behavior. ClientKey compares by
 * UserId and then SessionCode, so it can serve as a hash or sorted key. UserSoftware treats two
 * records as equal by UUID alone.
 */
using System;
using ProtoSharp.Core;


namespace TORLAFEN.Data
{
  public class ClientKey : IComparable<ClientKey>
  {
    [Tag(1)]
    public int UserId;
    [Tag(2)]
    public string SessionCode;

    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      // The exact-type check means a subclass instance never equals a base ClientKey, even when
      // both fields match.
      if (this.GetType() != obj.GetType())
        return false;
      ClientKey other = (ClientKey)obj;
      return UserId == other.UserId && SessionCode == other.SessionCode;
    }

    /// <summary>
    /// Hashes only UserId, so keys differing only in SessionCode share a bucket; Equals still tells
    /// them apart, and equal keys always hash alike.
    /// </summary>
    public override int GetHashCode()
    {
      return UserId.GetHashCode();
    }

    #region IComparable<ClientKey> Members

    /// <summary>
    /// other must not be null. Order is UserId first, then SessionCode; for example (5,"a") sorts
    /// before (5,null), which sorts before (6,"a").
    /// </summary>
    public int CompareTo(ClientKey other)
    {
      int cr =  UserId.CompareTo(other.UserId) ;
      if (cr == 0)
        cr = (SessionCode == null).CompareTo(other.SessionCode == null);
      if (cr == 0)
        cr = (SessionCode ?? "").CompareTo(other.SessionCode ?? "");
      return cr ;
    }

    /// <summary>
    /// The copy shares the SessionCode string, which is harmless because strings are immutable.
    /// </summary>
    public ClientKey Clone()
    {
      return new ClientKey { SessionCode = this.SessionCode, UserId = this.UserId };
    }

    public override string ToString()
    {
      return String.Format("UserId:{0}, SessionCode:{1}", UserId, SessionCode == null? "NULL" : SessionCode);
    }

    #endregion
  }

  public class ClientDescription
  {
    [Tag(1)]
    public string AppTitle;
    [Tag(2)]
    public string Host;
    [Tag(3)]
    public ClientKey Key;
    [Tag(4)]
    public DateTime LoginTime;
  }

  public class LoggedUserSession  
  {
    [Tag(1)]
    public int UserId;
    [Tag(2)]
    public string ApplicationName;
    [Tag(3)]
    public DateTime LoginTime;
    [Tag(4)]
    public string Host;
    [Tag(5)]
    public string SessionCode;
  }

  public class LoggedUserSessionCommand 
  {
    [Tag(1)]
    public LoggedUserSession LoggedUserSession;
    [Tag(2)]
    public LoggedUserSessionCommandType CommandType;
  }

  public class UserChannel 
  {
    [Tag(1)]
    public int UserID;
    [Tag(2)]
    public int ChannelID;
    [Tag(3)]
    public ChannelAccess Access;
  }


  public class UserRelation 
  {
    [Tag(1)]
    public int UserID;
    [Tag(2)]
    public int LinkedUserID;
  }


  public class UserStatus 
  {
    [Tag(1)]
    public int UserID;
    [Tag(2)]
    public string Name;
    [Tag(3)]
    public bool Online;
  }

  public class UserProperty 
  {
    [Tag(1)]
    public int UserID;
    [Tag(2)]
    public string Name;
    [Tag(3)]
    public string Value;
  }

  public class UserPitGroup 
  {
    [Tag(1)]
    public int UserID;
    [Tag(2)]
    public int PitGroupID;
  }

  public class UserContractGroup 
  {
    [Tag(1)]
    public int UserID;
    [Tag(2)]
    public int GroupID;
  }

  public class UserSoftware : IEquatable<UserSoftware>
  {
    [Tag(1)]
    public int UserID;
    [Tag(2)]
    public int SoftwareID;
    [Tag(3)]
    public string AppTitle;
    [Tag(4)]
    public string KeyToken;
    [Tag(5)]
    public bool Enabled;
    [Tag(6)]
    public string UUID;

    /// <summary>
    /// Only UUID counts, so two records with null UUIDs are equal whatever their other fields hold.
    /// </summary>
    public bool Equals(UserSoftware other)
    {
      return other != null && UUID == other.UUID;
    }
  }

  public class SubscriptionRec
  {
    [Tag(2)]
    public int UserID;
    [Tag(3)]
    public int ContractID;
    [Tag(4)]
    public DateTime Date;
  }

}
