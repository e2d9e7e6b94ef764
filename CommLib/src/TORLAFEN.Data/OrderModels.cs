/*
 * Serializable extra parameters for orders and fills. The stop and iceberg parameter sets derive
 * from ExtendedData and number their own tags from 10. OrderExtendedData holds one field for each
 * kind.
 */
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
  public class TrailingStopData : ExtendedData
  {
    [Tag(10)] public double ReferencePrice;
    [Tag(11)] public double Delta;
  }
  public class EquityTrailingStopData : ExtendedData
  {
    [Tag(10)] public double Amount;
    [Tag(11)] public bool IsPercentAmount;
    [Tag(12)] public TriggerType TriggerType;
  }

  public class VolumeBasedStopData : ExtendedData
  {
    [Tag(10)] public int TriggerVolume;
  }
  public class IcebergData : ExtendedData
  {
    [Tag(10)] public int DripQty;
  }
  public class DummyExtendedData : ExtendedData
  {
  }


  public class FillExtendedData : IDChildEntity
  {
    [Tag(10)] public int OrderID;
    #region IChildEntity Members

    [Tag(11)] public int OsmChildID;
    /// <summary>
    /// Exposes the inherited ID under the name FillID.
    /// </summary>
    public int FillID
    {
      get { return ID; }
    }

    /// <summary>
    /// MemberwiseClone makes a shallow copy, which suffices here because every field is a value
    /// type.
    /// </summary>
    public FillExtendedData Clone()
    {
      return (FillExtendedData)MemberwiseClone();
    }
    /// <summary>
    /// Links fill data to its parent order through OrderID.
    /// </summary>
    public override int ParentKey
    {
      get { return OrderID; }
    }
  
    #endregion
  }

  /// <summary>
  /// Extended data of an order: the one field set is the order's kind of extended data
  /// </summary>
  public class OrderExtendedData : OrderChild
  {
    [Tag(10)] public OsmRootOrder OsmRoot;
    [Tag(11)] public OsmChildOrder OsmChild;
    [Tag(12)] public TrailingStopData TrailingStop;
    [Tag(13)] public EquityTrailingStopData EquityTrailingStop;
    [Tag(14)] public VolumeBasedStopData VolumeBasedStop;
    [Tag(15)] public IcebergData Iceberg;
  }
}
