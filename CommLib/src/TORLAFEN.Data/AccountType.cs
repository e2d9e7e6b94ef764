/*
 * Account categories; the values are implicit from 0, so reordering them changes their numbers.
 */
namespace TORLAFEN.Data {
    public enum AccountType {
        Customer,
        House,
        Omnibus,
        Wash
    }
}
