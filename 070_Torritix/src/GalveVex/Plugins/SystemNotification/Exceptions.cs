using Torritix.GalveVex.Sdk.Exceptions;


namespace Torritix.GalveVex.Plugins.SystemNotification
{
}
