/*
 * Carries the customer, location, operator and notes text for a PDF report; the constructor fills
 * each with a placeholder naming the field.
 */
namespace ZENDARO.VIP.View
{
    using ZENDARO.VIP.App;

    internal class CustomerInfo : ICustomerInfo
    {
        public CustomerInfo()
        {
            this.Customer = "Customer";
            this.Location = "Location";
            this.Operator = "Operator";
            this.Notes = "Notes";
        }

        public string Customer { get; set; }

        public string Location { get; set; }

        public string Operator { get; set; }

        public string Notes { get; set; }
    }
}
