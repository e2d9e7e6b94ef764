/*
 * Abstract base that fixes ChildEntity's key type to string and adds no members.
 */
namespace TORLAFEN.Data
{
	abstract public class NameChildEntity : ChildEntity<string>
	{
	}
}
