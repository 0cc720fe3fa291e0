/*
 * Empty class with no members, state or behavior.
 */
namespace SalesForceImplementaion
{
    public class SalesForcePlaceholder
    {
    }
}
