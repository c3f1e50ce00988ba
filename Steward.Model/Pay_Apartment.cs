/*
 * Apartment payment split into fund 0 and fund 1 amounts, as REST_DB.Pay writes them.
 */
namespace Steward.Model
{
    public class Pay_Apartment : BaseEntity
    {
        public int Apartment_ID { get; set; }
        public double Amount0 { get; set; }
        public double Amount1 { get; set; }
    }
}
