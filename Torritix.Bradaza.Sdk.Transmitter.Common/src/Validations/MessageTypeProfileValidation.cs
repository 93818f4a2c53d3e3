/*
 * Checks that six members of a MessageTypeProfile are not below zero. Zero passes because each
 * rule uses GreaterThanOrEqualTo(0) rather than GreaterThan. For example, a SchemaId of 0 is
 * accepted, while -1 produces "SID should be a valid value."
 */
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using FluentValidation;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Validations
{
    public class MessageTypeProfileValidation : AbstractValidator<MessageTypeProfile>
    {
        /// <summary>
        /// This method defines all the validations which needs to be performed on the MessageTypeProfile object.
        /// </summary>
        public MessageTypeProfileValidation()
        {
            // No upper bound is checked, so any large value passes.
            RuleFor(msgPro => msgPro.SchemaId).GreaterThanOrEqualTo(0).WithMessage("SID should be a valid value.");
            RuleFor(msgPro => msgPro.SchemaVersion).GreaterThanOrEqualTo(0).WithMessage("SV should be a valid value.");
            RuleFor(msgPro => msgPro.HeaderSchemaVersion).GreaterThanOrEqualTo(0).WithMessage("HSV should be a valid value.");
            RuleFor(msgPro => msgPro.DataTypeClassification).GreaterThanOrEqualTo(0).WithMessage("DTC should be a valid value.");
            RuleFor(msgPro => msgPro.IngestionType).GreaterThanOrEqualTo(0).WithMessage("IGT should be a valid value.");
            RuleFor(msgPro => msgPro.Priority).GreaterThanOrEqualTo(0).WithMessage("PR should be a valid value.");
        }
    }
}
