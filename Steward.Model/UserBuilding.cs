/*
 * Link row assigning a user to a building by their IDs.
 */
namespace Steward.Model
{
    public class UserBuilding : BaseEntity
    {
        public int User_ID { get; set; }
        public int Building_ID { get; set; }
    }
}
