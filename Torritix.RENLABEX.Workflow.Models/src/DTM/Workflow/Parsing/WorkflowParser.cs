/*
 * Turns a workflow JSON string into a WorkflowRoot with one serializer built at construction,
 * logging the input and the outcome and turning every failure, a null result included, into a
 * WorkflowParsingException.
 */
using Torritix.DTM.Workflow.Models;
using Torritix.DTM.Workflow.Polymorfic;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Torritix.DTM.Workflow.Parsing
{
	internal class WorkflowParser : IWorkflowParser
	{
		private readonly IDtpLog _logger;
		private readonly JsonSerializer _jsonSerializer;
		/// <summary>
		/// Enums are read as their names, polymorphic values go through
		/// PolymorphicValueJsonConverter, and Populate gives members absent from the JSON their
		/// declared default.
		/// </summary>
		private readonly JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings
		{
			Converters =
				 {
					 new StringEnumConverter(),
					 new PolymorphicValueJsonConverter()
				 },
			DefaultValueHandling = DefaultValueHandling.Populate
		};

		public WorkflowParser(IDtpLog logger)
		{
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
			_jsonSerializer = JsonSerializer.CreateDefault(_jsonSerializerSettings);
		}

		public WorkflowRoot Parse(string json)
		{
			try
			{
				_logger.Debug($"Parsing workflow: {json}");

				using (var stringReader = new StringReader(json))
				{
					using (var jsonReader = new JsonTextReader(stringReader))
					{
						var workflow = _jsonSerializer.Deserialize<WorkflowRoot>(jsonReader)
							?? throw new InvalidOperationException("Workflow deserialization returned null.");

						_logger.Debug("Successfully parsed workflow json.");

						return workflow;
					}
				}
			}
			catch (Exception ex)
			{
				// A null json, malformed JSON and the null-result check all end here; each is
				// logged with its cause and rethrown wrapped.
				var message = "Failed to parse workflow.";
				_logger.Error(ex, message);
				throw new WorkflowParsingException(message, ex);
			}
		}
	}
}
