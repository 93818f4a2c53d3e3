using Torritix.TechHub.Sdk.Exceptions;


namespace Torritix.TechHub.Plugins.SystemNotification
{
}
