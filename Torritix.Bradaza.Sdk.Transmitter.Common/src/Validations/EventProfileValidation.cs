/*
 * Declares the FluentValidation rules for an EventProfile: six members are each checked with
 * NotEmpty, and each rule carries its own message. FluentValidation evaluates every rule by
 * default instead of stopping at the first failure, so one Validate call can report all six
 * messages. MetadataFluentValidation gathers these together with the other profiles' failures.
 */
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using FluentValidation;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Validations
{
    public class EventProfileValidation : AbstractValidator<EventProfile>
    {
        /// <summary>
        /// This method defines all the validations which needs to be performed on the EventProfile object.
        /// </summary>
        public EventProfileValidation()
        {
            RuleFor(eventPro => eventPro.CollectingAgent).NotEmpty().WithMessage("Required CA property is either missing, null or empty.");
            RuleFor(eventPro => eventPro.CollectingVersion).NotEmpty().WithMessage("Required CV property is either missing, null or empty.");
            RuleFor(eventPro => eventPro.TransmitterAgent).NotEmpty().WithMessage("Required TA property is either missing, null or empty.");
            RuleFor(eventPro => eventPro.TransmitterVersion).NotEmpty().WithMessage("Required TV property is either missing, null or empty.");
            RuleFor(eventPro => eventPro.TelemetryID).NotEmpty().WithMessage("Required TelemetryID property is either missing, null or empty.");
            // NotEmpty also rejects a type's default value, so a value-type EventDateTime left at
            // its default fails here just as a null would.
            RuleFor(eventPro => eventPro.EventDateTime).NotEmpty().WithMessage("Required EDT property is either missing, null or empty.");
        }
    }
}
