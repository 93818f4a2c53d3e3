/*
 * Data-free marker attribute, allowed once per class and not inherited.
 */
using System;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal class DefaultProviderAttribute : Attribute
    { }
}
