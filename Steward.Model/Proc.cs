/*
 * Names of stored procedures; REST_DB.RunProc calls the procedure whose name equals the member.
 */
namespace Steward.Model
{
    public enum Proc
    {
        StrikeBalance,
        RestorePeriod,
        PayExpense,
        PayLoan
    }
}
