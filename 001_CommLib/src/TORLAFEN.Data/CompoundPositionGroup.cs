namespace TORLAFEN.Data
{
    public class CompoundPositionGroup : NamedEntity
    {
    }
}
