/*
 * Turns bad-request information into a JSON string built from BadRequestError. The object overload
 * dispatches on runtime type. A BadRequestError is serialized as is, and validation details are
 * flattened into one message. A string becomes a message with param "request", and anything else
 * is serialized and embedded in the message text. Every path ends in SerializeAsync, which returns
 * the exception message instead of throwing.
 */
using Torritix.MMF.BraveLix.Server.Interfaces;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torritix.MMF.BraveLix.Server.Formatters.BadRequestFormatter
{
    public class DefaultBadRequestFormatter : IBadRequestFormatter
    {
        public bool IsApplicable(string route)
        {
            // Always applicable, can be adjusted based on route if necessary
            return true;
        }

        public async Task<string> FormatAsBadRequestJsonAsync(string message, string param = "", string code = "")
        {
            // No settings are passed, so Newtonsoft's defaults apply here.
            BadRequestError bre = new BadRequestError(message, param, code);

            return await SerializeAsync(bre);
        }

        /// <summary>
        /// The final branch takes everything unmatched, including null. A null value serializes to
        /// "null", giving the message "One or more validation errors occurred.   null".
        /// </summary>
        public async Task<string> FormatAsBadRequestJsonAsync(object contextValue, JsonSerializerSettings settings)
        {
            // Handle missing property exception thrown by Newtonsoft
            if (contextValue is BadRequestError bre)
            {
                return await this.FormatAsBadRequestAsync(bre, settings);
            }
            // handle model state exception
            else if (contextValue is ValidationProblemDetails vpd)
            {
                return await this.FormatAsBadRequestAsync(vpd, settings);
            }
            // handle a string message
            else if (contextValue is string s)
            {
                BadRequestError value = new BadRequestError(s, "request", "");

                return await SerializeAsync(value, settings);
            }
            else
            {
                return await this.FormatAsBadRequestAsync(contextValue, settings);
            }
        }

        public async Task<string> FormatAsBadRequestAsync(BadRequestError badRequestError, JsonSerializerSettings settings)
        {
            return await SerializeAsync(badRequestError, settings);
        }

        public async Task<string> FormatAsBadRequestAsync(ValidationProblemDetails problemDetails, JsonSerializerSettings settings)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("One or more validation errors occurred. ");

            // Append the errors litteraly
            sb.Append("Details: ");
            // Messages within one key are joined with ". ", but separate keys get no separator.
            // For example, Name ["Required"] and Age ["Too low","Not a number"] give "[Name]:
            // Required[Age]: Too low. Not a number".
            foreach (KeyValuePair<string, string[]> error in problemDetails.Errors)
            {
                sb.Append($"[{error.Key}]: ");
                sb.Append(string.Join(". ", error.Value));
            }

            BadRequestError value = new BadRequestError(sb.ToString(), "request_body", "");

            return await SerializeAsync(value, settings);
        }

        public async Task<string> FormatAsBadRequestAsync(object contextValue, JsonSerializerSettings settings)
        {
            // serialize the object
            var jsonObject = await SerializeAsync(contextValue, settings);

            // Wrap the context value together with the message to make it sound more readable
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // The trailing space here plus the two appended spaces put three spaces before the
            // JSON, e.g. "...occurred.   {"a":1}".
            sb.Append("One or more validation errors occurred. ");
            sb.Append(' ');
            sb.Append(" ");
            sb.Append(jsonObject);
            BadRequestError value = new BadRequestError(sb.ToString(), "request_body", "");

            // The embedded JSON is serialized again as part of the message, so its quotes appear
            // escaped in the result.
            return await SerializeAsync(value, settings);
        }

        public async Task<string> SerializeAsync<T>(T obj, JsonSerializerSettings? options = null)
        {
            // quarantine type conversion failure
            try
            {
                // Task.Run moves the synchronous serialization onto the thread pool; an exception
                // it throws surfaces at the await and reaches the catch.
                return await Task.Run(() => { return JsonConvert.SerializeObject(obj, options); });
            }
            catch (Exception ex)
            {
                // A serialization failure yields the bare exception text, which is not JSON, in
                // place of the formatted body.
                return ex.Message;
            }
        }
    }
}
