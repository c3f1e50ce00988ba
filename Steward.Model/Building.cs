/*
 * Building row in an area, with address and an active flag.
 */
namespace Steward.Model
{
    public class Building : BaseEntity
    {
        public int Area_ID { get; set; }
        public string Address { get; set; }
        public bool Active { get; set; }
    }
}
