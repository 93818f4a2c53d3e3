/*
 * Runs the five profile validators against one set of metadata and turns any failures into a
 * single exception. Each validator is created fresh and run on its profile before any result is
 * inspected, so every profile is checked even when an earlier one fails. When all five pass, the
 * method simply returns. Otherwise the failure messages are gathered in a fixed order (message,
 * application, message type, device, event) and thrown as one Exception.
 */
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using Torritix.Bradaza.Sdk.Transmitter.Common;
using System;
using System.Text;
using System.Collections.Generic;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Validations
{
    public static class MetadataFluentValidation
    {
        public static void Validate(MessageProfile messageProfile, ApplicationProfile applicationProfile, MessageTypeProfile messageTypeProfile, DeviceProfile deviceProfile, EventProfile eventProfile)
        {
            var store = new StringBuilder();

            var messageProfileValidated = new MessageProfileValidation().Validate(messageProfile);
            var applicationProfileValidated = new ApplicationProfileValidation().Validate(applicationProfile);
            var messageTypeProfileValidated = new MessageTypeProfileValidation().Validate(messageTypeProfile);
            var deviceProfileValidated = new DeviceProfileValidation().Validate(deviceProfile);
            var eventProfileValidated = new EventProfileValidation().Validate(eventProfile);

            if (messageProfileValidated.IsValid && applicationProfileValidated.IsValid && messageTypeProfileValidated.IsValid && deviceProfileValidated.IsValid && eventProfileValidated.IsValid)
                return;

            var errors = new List<FluentValidation.Results.ValidationFailure>();

            if (!messageProfileValidated.IsValid)
                errors.AddRange(messageProfileValidated.Errors);
            if (!applicationProfileValidated.IsValid)
                errors.AddRange(applicationProfileValidated.Errors);
            if (!messageTypeProfileValidated.IsValid)
                errors.AddRange(messageTypeProfileValidated.Errors);
            if (!deviceProfileValidated.IsValid)
                errors.AddRange(deviceProfileValidated.Errors);
            if (!eventProfileValidated.IsValid)
                errors.AddRange(eventProfileValidated.Errors);

            // The text is the messages joined by commas inside braces. Two failures A and B give
            // {A,B}, and one failure gives {A}. The index check keeps a comma off the last entry.
            store.Append("{");
            for (var index = 0; index < errors.Count; index++)
            {
                store.Append($"{errors[index].ErrorMessage}");
                if (errors.Count > 1 && index < errors.Count - 1)
                    store.Append(",");
            }

            store.Append("}");
            // The error text only carries the messages, not property names, so each message must
            // identify its own field.
            throw new Exception(store.ToString());
        }
    }

}
