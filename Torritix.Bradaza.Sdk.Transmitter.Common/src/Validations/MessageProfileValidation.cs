using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using FluentValidation;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Validations
{
    /// <summary>
    /// Checks message fields; OriginalSizeBytes must be strictly positive.
    /// </summary>
    public class MessageProfileValidation : AbstractValidator<MessageProfile>
    {
        /// <summary>
        /// This method defines all the validations which needs to be performed on the MessageProfile object.
        /// </summary>
        public MessageProfileValidation()
        {
            RuleFor(msgPro => msgPro.EventUniqueId).NotEmpty().WithMessage("Required EUID property is either missing, null or empty.");
            // NotEmpty rejects the type's default value, so an unset timestamp fails.
            RuleFor(msgPro => msgPro.EventSentUtc).NotEmpty().WithMessage("Required ES property is either missing, null or empty.");
            RuleFor(msgPro => msgPro.OriginalSizeBytes).GreaterThan(0).WithMessage("Required OSB property is either missing, null or empty.");
        }
    }
}
