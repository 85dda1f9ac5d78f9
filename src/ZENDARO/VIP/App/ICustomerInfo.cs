/*
 * Four editable strings: customer, location, operator and notes.
 */
namespace ZENDARO.VIP.App
{
    public interface ICustomerInfo
    {
        string Customer { get; set; }
        string Location { get; set; }
        string Operator { get; set; }
        string Notes { get; set; }
    }
}
