/*
 * Defines four task states starting at 0, so Open is the default of an unset value, and each state
 * repeats one text in Description and Display.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Steward.Model
{
    public enum TaskStatus
    {
        [Description("Отворена")]
        [Display(Name="Отворена")]
        Open = 0,
        [Description("Работи се")]
        [Display(Name="Работи се")]
        InProgress = 1,
        [Description("Приключена")]
        [Display(Name = "Приключена")]
        Finished = 2,
        [Description("Анулирана")]
        [Display(Name = "Анулирана")]
        Canceled = 3
    }

}
