using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using FluentValidation;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Validations
{
    /// <summary>
    /// Checks application fields; empty strings fail just as null does.
    /// </summary>
    public class ApplicationProfileValidation : AbstractValidator<ApplicationProfile>
    {
        /// <summary>
        /// This method defines all the validations which needs to be performed on the ApplicationProfile object.
        /// </summary>
        public ApplicationProfileValidation()
        {
            RuleFor(appPro => appPro.SourceAgent).NotEmpty().WithMessage("Required SoA property is either missing, null or empty.");
            RuleFor(appPro => appPro.SourceVersion).NotEmpty().WithMessage("Required SoV property is either missing, null or empty.");
            RuleFor(appPro => appPro.ApplicationId).NotEmpty().WithMessage("Required AppID property is either missing, null or empty.");
        }
    }
}
