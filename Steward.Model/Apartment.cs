/*
 * Apartment row tied to its building, with client number, family and apartment number.
 */
namespace Steward.Model
{
    public class Apartment : BaseEntity
    {
        public int Building_ID { get; set; }
        public string ClientNumber { get; set; }
        public string Family { get; set; }
        public string ApartNumber { get; set; }
    }
}
