using NGA.Manager.Interfaces;
using System.Collections.Generic;
using System.Globalization;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// An operation as a request gave it: its default parameters and those of each culture, of which
    /// <see cref="LocaleHelper"/> picks the user's.
    /// </summary>
    public class NotificationOperationInternal : NotificationOperation, INotificationOperationInternal
    {
        public NotificationOperationInternal()
        {
        }

        public NotificationOperationInternal(NotificationParameters notificationParameters, BodyParameters defaultParameters, NotificationDuration notificationDuration, Dictionary<CultureInfo, BodyParameters> localizedParameters)
            : base(notificationParameters, defaultParameters, notificationDuration)
        {
            DefaultBodyParameters = defaultParameters;
            LocalizedBodyParameters = localizedParameters;
        }

        public NotificationOperationInternal(NotificationParameters notificationParameters, NewNotificationWithButtonsParameters defaultParameters, NotificationDuration notificationDuration, Dictionary<CultureInfo, NewNotificationWithButtonsParameters> localizedParameters)
            : base(notificationParameters, defaultParameters, notificationDuration)
        {
            DefaultNewNotificationWithButtonsParameters = defaultParameters;
            LocalizedNewNotificationWithButtonsParameters = localizedParameters;
        }

        public NotificationOperationInternal(NotificationParameters notificationParameters, NewProgressBarParameters defaultParameters, NotificationDuration notificationDuration, Dictionary<CultureInfo, NewProgressBarParameters> localizedParameters)
            : base(notificationParameters, defaultParameters, notificationDuration)
        {
            DefaultNewProgressBarParameters = defaultParameters;
            LocalizedNewProgressBarParameters = localizedParameters;
        }

        public NotificationOperationInternal(NotificationParameters notificationParameters, NewProgressBarWithButtonsParameters defaultParameters, NotificationDuration notificationDuration, Dictionary<CultureInfo, NewProgressBarWithButtonsParameters> localizedParameters)
            : base(notificationParameters, defaultParameters, notificationDuration)
        {
            DefaultNewProgressBarWithButtonsParameters = defaultParameters;
            LocalizedNewProgressBarWithButtonsParameters = localizedParameters;
        }

        public NotificationOperationInternal(NotificationParameters notificationParameters, UpdateProgressBarParameters defaultParameters, Dictionary<CultureInfo, UpdateProgressBarParameters> localizedParameters)
            : base(notificationParameters, defaultParameters)
        {
            DefaultUpdateProgressBarParameters = defaultParameters;
            LocalizedUpdateProgressBarParameters = localizedParameters;
        }

        public NotificationOperationInternal(NotificationParameters notificationParameters, string defaultXmlPayload, NotificationDuration notificationDuration, Dictionary<CultureInfo, string> localizedXmlPayload, Dictionary<string, string> defaultBindValues, Dictionary<CultureInfo, Dictionary<string, string>> localizedBindValues)
            : base(notificationParameters, defaultXmlPayload, notificationDuration, defaultBindValues)
        {
            DefaultXmlPayload = defaultXmlPayload;
            LocalizedXmlPayload = localizedXmlPayload;
            DefaultBindValues = defaultBindValues;
            LocalizedBindValues = localizedBindValues;
        }

        public NotificationOperationInternal(NotificationParameters notificationParameters, Dictionary<string, string> defaultBindValues, Dictionary<CultureInfo, Dictionary<string, string>> localizedBindValues)
            : base(notificationParameters, defaultBindValues)
        {
            DefaultBindValues = defaultBindValues;
            LocalizedBindValues = localizedBindValues;
        }

        public BodyParameters DefaultBodyParameters { get; set; }
        public NewNotificationWithButtonsParameters DefaultNewNotificationWithButtonsParameters { get; set; }
        public NewProgressBarParameters DefaultNewProgressBarParameters { get; set; }
        public NewProgressBarWithButtonsParameters DefaultNewProgressBarWithButtonsParameters { get; set; }
        public UpdateProgressBarParameters DefaultUpdateProgressBarParameters { get; set; }
        public string DefaultXmlPayload { get; set; }
        public Dictionary<string, string> DefaultBindValues { get; set; }
        public Dictionary<CultureInfo, BodyParameters> LocalizedBodyParameters { get; set; }
        public Dictionary<CultureInfo, NewNotificationWithButtonsParameters> LocalizedNewNotificationWithButtonsParameters { get; set; }
        public Dictionary<CultureInfo, NewProgressBarParameters> LocalizedNewProgressBarParameters { get; set; }
        public Dictionary<CultureInfo, NewProgressBarWithButtonsParameters> LocalizedNewProgressBarWithButtonsParameters { get; set; }
        public Dictionary<CultureInfo, UpdateProgressBarParameters> LocalizedUpdateProgressBarParameters { get; set; }
        public Dictionary<CultureInfo, string> LocalizedXmlPayload { get; set; }
        public Dictionary<CultureInfo, Dictionary<string, string>> LocalizedBindValues { get; set; }
    }
}
