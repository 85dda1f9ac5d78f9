/*
 * Contract for validating the number of displays and the channel layout; each method returns the
 * validated value through out and takes the other setting by ref, so the two can be kept
 * consistent.
 */
using ZENDARO.Common;
using ZENDARO.Common.Validations;

namespace ZENDARO.Core.Validations
{
    public interface ILayoutValidator
    {
        IValidationSpec<int> NumOfDisplaysValidationSpec { get; set; }
        IValidationSpec<MTEnum.ChannelSubChannelLayoutEnum> LayoutValidationSpec { get; set; }

        ValidationResult ValidateNumOfDisplay(int newVal, ref MTEnum.ChannelSubChannelLayoutEnum layout, out int result);
        ValidationResult ValidateLayout(MTEnum.ChannelSubChannelLayoutEnum newVal, ref int numOfDisplays, out MTEnum.ChannelSubChannelLayoutEnum result);
    }
}
