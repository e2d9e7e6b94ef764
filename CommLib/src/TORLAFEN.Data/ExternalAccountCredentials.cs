/*
 * Class with no members, so its instances carry nothing but their type.
 */
namespace TORLAFEN.Data
{
	public class ExternalAccountCredentials
	{
	}
}
