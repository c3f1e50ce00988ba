/*
 * Loan row of a building, with client number, name, fund number and active flag.
 */
namespace Steward.Model
{
    public class Loan : BaseEntity
    {
        public int Building_ID { get; set; }
        public string ClientNumber { get; set; }
        public string Name { get; set; }
        public int Fund { get; set; }
        public bool Active { get; set; }
    }
}
