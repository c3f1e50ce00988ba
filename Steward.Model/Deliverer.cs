/*
 * Deliverer row with only the ID and Deleted of its base.
 */
namespace Steward.Model
{
    public class Deliverer : BaseEntity
    {
    }
}
