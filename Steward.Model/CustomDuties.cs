/*
 * Duty row pointing, each optionally, to an expense and to a building fee row.
 */
namespace Steward.Model
{
    public class CustomDuties : BaseEntity
    {
        public int? Expense_ID { get; set; }
        public int? BuildingFeeCharacteristics_ID { get; set; }
    }
}
