/*
 * Lists agent plugin assembly files for the PluginSource base by splitting a wildcard path into a
 * directory and a file-name pattern. Any exception is logged and yields an empty list.
 */
using System.Diagnostics.CodeAnalysis;
using Torritix.Client.Framework.Common.PluginSource;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Common;

[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "Framework Decision")]
public class AgentPluginSourceHelper : PluginSource<IAgentPlugin>
{
	private readonly string _wildcard;

	public AgentPluginSourceHelper(IDtpLog log, string wildcard) : base(log.DcfLog, typeof(IAgentPlugin))
	{
		if(string.IsNullOrEmpty(wildcard)) {
			throw new ArgumentException("Invalid plugin wildcard", nameof(wildcard));
		}

		_wildcard = wildcard;
	}

	protected override IEnumerable<FileInfo> GetAssemblies()
	{
		Log?.Debug($"{nameof(GetAssemblies)} for {typeof(IAgentPlugin).Name}: {Directory.GetCurrentDirectory()}");
		try
		{
			var directoryName = Path.GetDirectoryName(_wildcard);

			// A bare pattern such as "*.dll" has an empty directory part, so the search falls back
			// to the current working directory.
			if(string.IsNullOrEmpty(directoryName))
			{
				directoryName = Directory.GetCurrentDirectory();
			}

			var rval = new List<FileInfo>(new DirectoryInfo(directoryName)
				.GetFiles(Path.GetFileName(_wildcard)));

			Log?.Debug($"{nameof(GetAssemblies)} found {rval.Count} entries for {typeof(IAgentPlugin).Name}");

			return rval;
		}
		catch(Exception ex)
		{
			var error = "Exception parsing wildcard " + _wildcard;
			Log?.Error(error);
			Log?.Debug(ex, error);
			// Returning an empty list means a bad path or pattern loads no plugins instead of
			// throwing to the caller.
			return [];
		}
	}

}
