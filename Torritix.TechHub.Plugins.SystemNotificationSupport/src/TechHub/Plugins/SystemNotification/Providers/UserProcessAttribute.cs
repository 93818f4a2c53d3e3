/*
 * Attribute holding an OperationMode, read by BaseEventNotificationProvider's constructor; it can
 * appear once per class and is not inherited.
 */
using System;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal class UserProcessAttribute : Attribute
    {
        public OperationMode Mode;

        public UserProcessAttribute(OperationMode mode)
        {
            Mode = mode;
        }
    }
}
