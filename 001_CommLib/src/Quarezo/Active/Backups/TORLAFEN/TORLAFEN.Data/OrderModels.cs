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
    public int FillID
    {
      get { return ID; }
    }

    public FillExtendedData Clone()
    {
      return (FillExtendedData)MemberwiseClone();
    }
    public override int ParentKey
    {
      get { return OrderID; }
    }
  
    #endregion
  }
}
