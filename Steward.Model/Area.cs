/*
 * Area row holding only a name; buildings point to it by Area_ID.
 */
namespace Steward.Model
{
    public class Area : BaseEntity
    {
        public string Name { get; set; }
    }
}
