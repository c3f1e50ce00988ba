/*
 * A building's fee row; REST_DB loads and saves its CustomDuties through their
 * BuildingFeeCharacteristics_ID.
 */
using System.Collections.Generic;

namespace Steward.Model
{
    public class BuildingFeeCharacteristics : BaseEntity
    {
        public int Building_ID { get; set; }
        public int Fee_ID { get; set; }
        public List<CustomDuties> CustomDuties { get; set; }
    }
}
