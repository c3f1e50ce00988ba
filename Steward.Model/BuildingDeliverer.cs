/*
 * Link row pairing a building with a deliverer by their IDs.
 */
namespace Steward.Model
{
    public class BuildingDeliverer : BaseEntity
    {
        public int Building_ID { get; set; }
        public int Deliverer_ID { get; set; }
    }
}
