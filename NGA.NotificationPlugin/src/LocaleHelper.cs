/*
 * Picks the culture-specific content of a notification before it is shown.
 * GetLocalizedNotification switches on the operation's source type and passes the operation to one
 * private resolver per type. Each resolver searches that type's per-culture dictionary for the
 * requested culture, then its parent, then its grandparent. If none of those match, it uses the
 * default value carried on the operation, and it builds a new NotificationOperation from the first
 * hit. When nothing matches, six of the seven resolvers return the incoming operation itself,
 * while the metadata resolver always builds a new one.
 */
using System.Collections.Generic;
using System.Globalization;
using Torritix.Client.Framework.Common;
using NGA.Manager.Interfaces;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// Internal and static, holding no state that the resolvers touch; callers reach the resolvers
    /// only through GetLocalizedNotification.
    /// </summary>
    internal static class LocaleHelper
    {
        /// <summary>
        /// Holds the same seven source types that the switch in GetLocalizedNotification has a case
        /// for; any type not in this list takes the default branch there and comes back
        /// unlocalized, so the list and the switch must change together.
        /// </summary>
        public static readonly List<NotificationSourceType> LocaleSupportedOperations = new List<NotificationSourceType>
        {
            NotificationSourceType.NewNotification,
            NotificationSourceType.NewNotificationWithButtons,
            NotificationSourceType.NewProgressBarNotification,
            NotificationSourceType.NewProgressBarNotificationWithButtons,
            NotificationSourceType.UpdateProgressBarNotification,
            NotificationSourceType.NewNotificationWithMetaData,
            NotificationSourceType.UpdateNotificationWithMetaData,
        };

        /// <summary>
        /// Requires non-null operation, locale and log: the first log call already reads
        /// operation.NotificationSourceType and locale.Name. The result is typed as the interface,
        /// so callers get either the resolver's newly built operation or the original one.
        /// </summary>
        public static INotificationOperation GetLocalizedNotification(NotificationOperationInternal operation, CultureInfo locale, ILog log)
        {
            log.Info($"{nameof(GetLocalizedNotification)} started, NotificationSourceType {operation.NotificationSourceType} locale {locale.Name}");
            // The incoming operation is assignable to NotificationOperation, so it serves directly
            // as the pass-through result for source types that have no case below.
            NotificationOperation operationResult = operation;

            // Each case picks the resolver that knows which per-culture dictionary to search and
            // which NotificationOperation constructor overload fits that type.
            switch (operation.NotificationSourceType)
            {
                case NotificationSourceType.NewNotification:
                    operationResult = GetLocalizedNewNotification(operation, locale, log);
                    break;
                case NotificationSourceType.NewNotificationWithButtons:
                    operationResult = GetLocalizedNewNotificationWithButtons(operation, locale, log);
                    break;
                case NotificationSourceType.NewNotificationWithMetaData:
                    operationResult = GetLocalizedNewNotificationFromMetaData(operation, locale, log);
                    break;
                case NotificationSourceType.UpdateNotificationWithMetaData:
                    operationResult = GetLocalizedUpdateFromMetaData(operation, locale, log);
                    break;
                case NotificationSourceType.NewProgressBarNotification:
                    operationResult = GetLocalizedNewProgressBarNotification(operation, locale, log);
                    break;
                case NotificationSourceType.NewProgressBarNotificationWithButtons:
                    operationResult = GetLocalizedNewProgressBarNotificationWithButtons(operation, locale, log);
                    break;
                case NotificationSourceType.UpdateProgressBarNotification:
                    operationResult = GetLocalizedUpdateProgressBarNotification(operation, locale, log);
                    break;
                // Unlisted source types leave operationResult holding the original, unlocalized
                // operation.
                default:
                    break;
            }

            log.Trace("GetLocalizedNotification exit");
            return operationResult;
        }

        /// <summary>
        /// Resolves body parameters for a plain new notification. For locale fr-CA, the lookup
        /// order is LocalizedBodyParameters[fr-CA], then [fr] through Parent, then the invariant
        /// culture through Parent.Parent, then DefaultBodyParameters. For a neutral locale such as
        /// fr, Parent is already the invariant culture and so is Parent.Parent, so the third check
        /// repeats the second.
        /// </summary>
        private static NotificationOperation GetLocalizedNewNotification(NotificationOperationInternal operation, CultureInfo locale, ILog log)
        {
            log.Info($"GetLocalizedNewNotification started");
            // Returned unchanged when neither a culture in the chain nor a default supplies
            // parameters.
            NotificationOperation operationResult = operation;

            // Every branch re-checks the dictionary for null, so a missing map skips all localized
            // branches and falls to the default check instead of throwing.
            if (operation.LocalizedBodyParameters != null && operation.LocalizedBodyParameters.ContainsKey(locale))
            {
                BodyParameters localizedBodyParameters = operation.LocalizedBodyParameters[locale];
                // Carries over parameters, duration and creation time from the incoming operation
                // and swaps in only the chosen body; this four-argument overload is the one used
                // for new notifications that have a duration.
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                // The trace names the culture that actually matched, which shows in the log how
                // far the fallback went.
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Name} resources are loaded");
            }
            else if (operation.LocalizedBodyParameters != null && operation.LocalizedBodyParameters.ContainsKey(locale.Parent))
            {
                BodyParameters localizedBodyParameters = operation.LocalizedBodyParameters[locale.Parent];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Parent.Name} resources are loaded");
            }
            else if (operation.LocalizedBodyParameters != null && operation.LocalizedBodyParameters.ContainsKey(locale.Parent.Parent))
            {
                // For a typical specific culture, Parent.Parent is the invariant culture, so an
                // entry keyed by the invariant culture acts as a catch-all before the default is
                // tried.
                BodyParameters localizedBodyParameters = operation.LocalizedBodyParameters[locale.Parent.Parent];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Parent.Parent.Name} resources are loaded");
            }
            else if (operation.DefaultBodyParameters != null)
            {
                // Last resort, reached only when no culture along the chain has an entry or the
                // dictionary is null.
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    operation.DefaultBodyParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: default resources are loaded");
            }

            return operationResult;
        }

        /// <summary>
        /// Same four-step fallback as GetLocalizedNewNotification, applied to
        /// LocalizedNewNotificationWithButtonsParameters and its default; the button parameters
        /// take the body's place in the four-argument constructor.
        /// </summary>
        private static NotificationOperation GetLocalizedNewNotificationWithButtons(NotificationOperationInternal operation, CultureInfo locale, ILog log)
        {
            log.Info($"GetLocalizedNewNotificationWithButtons started");
            // Pass-through result when neither a localized nor a default button set exists.
            NotificationOperation operationResult = operation;

            if (operation.LocalizedNewNotificationWithButtonsParameters != null && operation.LocalizedNewNotificationWithButtonsParameters.ContainsKey(locale))
            {
                // Exact culture match, e.g. en-GB found as en-GB, wins over any parent entry.
                NewNotificationWithButtonsParameters localizedBodyParameters = operation.LocalizedNewNotificationWithButtonsParameters[locale];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Name} resources are loaded");
            }
            else if (operation.LocalizedNewNotificationWithButtonsParameters != null && operation.LocalizedNewNotificationWithButtonsParameters.ContainsKey(locale.Parent))
            {
                NewNotificationWithButtonsParameters localizedBodyParameters = operation.LocalizedNewNotificationWithButtonsParameters[locale.Parent];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Parent.Name} resources are loaded");
            }
            else if (operation.LocalizedNewNotificationWithButtonsParameters != null && operation.LocalizedNewNotificationWithButtonsParameters.ContainsKey(locale.Parent.Parent))
            {
                NewNotificationWithButtonsParameters localizedBodyParameters = operation.LocalizedNewNotificationWithButtonsParameters[locale.Parent.Parent];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Parent.Parent.Name} resources are loaded");
            }
            else if (operation.DefaultNewNotificationWithButtonsParameters != null)
            {
                // Default button parameters are used only after all three culture lookups have
                // missed.
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    operation.DefaultNewNotificationWithButtonsParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: default resources are loaded");
            }

            return operationResult;
        }

        /// <summary>
        /// Unlike the other resolvers, this one always builds a new operation. The XML payload and
        /// the binding values are resolved independently, so for fr-CA the payload may come from
        /// the fr-CA entry while the values come from fr or the default. If neither is found, the
        /// result carries an empty payload and null binding values rather than the original
        /// operation.
        /// </summary>
        private static NotificationOperation GetLocalizedNewNotificationFromMetaData(NotificationOperationInternal operation, CultureInfo locale, ILog log)
        {
            log.Info($"GetLocalizedNewNotificationFromMetaData started");

            // Five-argument overload: parameters, XML payload, duration, binding values and
            // creation time, in that order.
            return new NotificationOperation(
                    operation.NotificationParameters,
                    GetLocalizedXMLPayload(operation, locale, log),
                    operation.NotificationDuration,
                    GetLocalizedBindingValues(operation, locale, log),
                    operation.CreateDateTime);
        }

        /// <summary>
        /// Returns the XML payload for the closest culture in the chain locale, Parent,
        /// Parent.Parent, falling back to DefaultXmlPayload. A null result is possible only if a
        /// matched dictionary entry itself holds null.
        /// </summary>
        private static string GetLocalizedXMLPayload(NotificationOperationInternal operation, CultureInfo locale, ILog log)
        {
            // The initial empty string doubles as the result when neither the dictionary nor the
            // default yields a payload.
            string localizedXMLPayload = string.Empty;
            if (operation.LocalizedXmlPayload != null && operation.LocalizedXmlPayload.ContainsKey(locale))
            {
                localizedXMLPayload = operation.LocalizedXmlPayload[locale];
                // nameof yields the text LocalizedXmlPayload, so these trace lines name the
                // dictionary that was searched alongside the matched culture.
                log.Trace($"{operation.NotificationParameters.PluginId}: {nameof(operation.LocalizedXmlPayload)} {locale.Name} found");
            }
            else if (operation.LocalizedXmlPayload != null && operation.LocalizedXmlPayload.ContainsKey(locale.Parent))
            {
                localizedXMLPayload = operation.LocalizedXmlPayload[locale.Parent];
                log.Trace($"{operation.NotificationParameters.PluginId}: {nameof(operation.LocalizedXmlPayload)} {locale.Parent.Name} found");
            }
            else if (operation.LocalizedXmlPayload != null && operation.LocalizedXmlPayload.ContainsKey(locale.Parent.Parent))
            {
                localizedXMLPayload = operation.LocalizedXmlPayload[locale.Parent.Parent];
                log.Trace($"{operation.NotificationParameters.PluginId}: {nameof(operation.LocalizedXmlPayload)} {locale.Parent.Parent.Name} found");
            }
            else if (operation.DefaultXmlPayload != null)
            {
                localizedXMLPayload = operation.DefaultXmlPayload;
                log.Trace($"{operation.NotificationParameters.PluginId}: {nameof(operation.LocalizedXmlPayload)} default resources are loaded");
            }

            return localizedXMLPayload;
        }

        /// <summary>
        /// Applies the same fallback chain to the binding values. Starting from null means the
        /// caller receives null when no culture and no default is present. The matched dictionary
        /// is handed back by reference, with no copy made here.
        /// </summary>
        private static Dictionary<string, string> GetLocalizedBindingValues(NotificationOperationInternal operation, CultureInfo locale, ILog log)
        {
            Dictionary<string, string> localizedBindingValues = null;
            if (operation.LocalizedBindValues != null && operation.LocalizedBindValues.ContainsKey(locale))
            {
                localizedBindingValues = operation.LocalizedBindValues[locale];
                log.Trace($"{operation.NotificationParameters.PluginId}: {nameof(operation.LocalizedBindValues)} {locale.Name} found");
            }
            else if (operation.LocalizedBindValues != null && operation.LocalizedBindValues.ContainsKey(locale.Parent))
            {
                localizedBindingValues = operation.LocalizedBindValues[locale.Parent];
                log.Trace($"{operation.NotificationParameters.PluginId}: {nameof(operation.LocalizedBindValues)} {locale.Parent.Name} found");
            }
            else if (operation.LocalizedBindValues != null && operation.LocalizedBindValues.ContainsKey(locale.Parent.Parent))
            {
                localizedBindingValues = operation.LocalizedBindValues[locale.Parent.Parent];
                log.Trace($"{operation.NotificationParameters.PluginId}: {nameof(operation.LocalizedBindValues)} {locale.Parent.Parent.Name} found");
            }
            else if (operation.DefaultBindValues != null)
            {
                localizedBindingValues = operation.DefaultBindValues;
                log.Trace($"{operation.NotificationParameters.PluginId}: {nameof(operation.LocalizedBindValues)} default resources are loaded");
            }

            return localizedBindingValues;
        }

        /// <summary>
        /// Localizes a metadata-driven update, where only the binding values vary by culture.
        /// Unlike GetLocalizedBindingValues, which yields null on a miss, this method returns the
        /// original operation when nothing matches.
        /// </summary>
        private static NotificationOperation GetLocalizedUpdateFromMetaData(NotificationOperationInternal operation, CultureInfo locale, ILog log)
        {
            log.Info($"GetLocalizedUpdateFromMetaData started");
            NotificationOperation operationResult = operation;

            if (operation.LocalizedBindValues != null && operation.LocalizedBindValues.ContainsKey(locale))
            {
                Dictionary<string, string> localizedBindValues = operation.LocalizedBindValues[locale];
                // Updates use the three-argument overload: parameters, values and creation time,
                // with no duration.
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBindValues,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Name} resources are loaded");
            }
            else if (operation.LocalizedBindValues != null && operation.LocalizedBindValues.ContainsKey(locale.Parent))
            {
                Dictionary<string, string> localizedBindValues = operation.LocalizedBindValues[locale.Parent];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBindValues,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Parent.Name} resources are loaded");
            }
            else if (operation.LocalizedBindValues != null && operation.LocalizedBindValues.ContainsKey(locale.Parent.Parent))
            {
                Dictionary<string, string> localizedBindValues = operation.LocalizedBindValues[locale.Parent.Parent];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBindValues,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Parent.Parent.Name} resources are loaded");
            }
            else if (operation.DefaultBindValues != null)
            {
                // Default binding values are applied only when the dictionary is null or holds
                // none of the three cultures.
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    operation.DefaultBindValues,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: default resources are loaded");
            }

            return operationResult;
        }

        /// <summary>
        /// Runs the fallback over LocalizedNewProgressBarParameters and then
        /// DefaultNewProgressBarParameters. The hit goes into the four-argument constructor with
        /// the original duration and creation time.
        /// </summary>
        private static NotificationOperation GetLocalizedNewProgressBarNotification(NotificationOperationInternal operation, CultureInfo locale, ILog log)
        {
            log.Info($"GetLocalizedNewProgressBarNotification started");
            // Pass-through result when no progress-bar parameters exist for any culture in the
            // chain or as default.
            NotificationOperation operationResult = operation;

            if (operation.LocalizedNewProgressBarParameters != null && operation.LocalizedNewProgressBarParameters.ContainsKey(locale))
            {
                NewProgressBarParameters localizedBodyParameters = operation.LocalizedNewProgressBarParameters[locale];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Name} resources are loaded");
            }
            else if (operation.LocalizedNewProgressBarParameters != null && operation.LocalizedNewProgressBarParameters.ContainsKey(locale.Parent))
            {
                NewProgressBarParameters localizedBodyParameters = operation.LocalizedNewProgressBarParameters[locale.Parent];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Parent.Name} resources are loaded");
            }
            else if (operation.LocalizedNewProgressBarParameters != null && operation.LocalizedNewProgressBarParameters.ContainsKey(locale.Parent.Parent))
            {
                NewProgressBarParameters localizedBodyParameters = operation.LocalizedNewProgressBarParameters[locale.Parent.Parent];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Parent.Parent.Name} resources are loaded");
            }
            else if (operation.DefaultNewProgressBarParameters != null)
            {
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    operation.DefaultNewProgressBarParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: default resources are loaded");
            }

            return operationResult;
        }

        /// <summary>
        /// Runs the same chain over LocalizedNewProgressBarWithButtonsParameters and its default,
        /// keeping the incoming duration and creation time.
        /// </summary>
        private static NotificationOperation GetLocalizedNewProgressBarNotificationWithButtons(NotificationOperationInternal operation, CultureInfo locale, ILog log)
        {
            log.Info($"GetLocalizedNewProgressBarNotificationWithButtons started");
            // Original operation is returned if no localized or default progress-bar-with-buttons
            // parameters are found.
            NotificationOperation operationResult = operation;

            if (operation.LocalizedNewProgressBarWithButtonsParameters != null && operation.LocalizedNewProgressBarWithButtonsParameters.ContainsKey(locale))
            {
                NewProgressBarWithButtonsParameters localizedBodyParameters = operation.LocalizedNewProgressBarWithButtonsParameters[locale];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Name} resources are loaded");
            }
            else if (operation.LocalizedNewProgressBarWithButtonsParameters != null && operation.LocalizedNewProgressBarWithButtonsParameters.ContainsKey(locale.Parent))
            {
                NewProgressBarWithButtonsParameters localizedBodyParameters = operation.LocalizedNewProgressBarWithButtonsParameters[locale.Parent];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Parent.Name} resources are loaded");
            }
            else if (operation.LocalizedNewProgressBarWithButtonsParameters != null && operation.LocalizedNewProgressBarWithButtonsParameters.ContainsKey(locale.Parent.Parent))
            {
                NewProgressBarWithButtonsParameters localizedBodyParameters = operation.LocalizedNewProgressBarWithButtonsParameters[locale.Parent.Parent];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Parent.Parent.Name} resources are loaded");
            }
            else if (operation.DefaultNewProgressBarWithButtonsParameters != null)
            {
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    operation.DefaultNewProgressBarWithButtonsParameters,
                    operation.NotificationDuration,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: default resources are loaded");
            }

            return operationResult;
        }

        /// <summary>
        /// Resolves an update to an existing progress bar with the same fallback chain. Like the
        /// metadata update, it uses the three-argument overload without a duration, and it returns
        /// the original operation when nothing matches.
        /// </summary>
        private static NotificationOperation GetLocalizedUpdateProgressBarNotification(NotificationOperationInternal operation, CultureInfo locale, ILog log)
        {
            log.Info($"GetLocalizedUpdateProgressBarNotification started");
            NotificationOperation operationResult = operation;

            if (operation.LocalizedUpdateProgressBarParameters != null && operation.LocalizedUpdateProgressBarParameters.ContainsKey(locale))
            {
                UpdateProgressBarParameters localizedBodyParameters = operation.LocalizedUpdateProgressBarParameters[locale];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Name} resources are loaded");
            }
            else if (operation.LocalizedUpdateProgressBarParameters != null && operation.LocalizedUpdateProgressBarParameters.ContainsKey(locale.Parent))
            {
                UpdateProgressBarParameters localizedBodyParameters = operation.LocalizedUpdateProgressBarParameters[locale.Parent];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Parent.Name} resources are loaded");
            }
            else if (operation.LocalizedUpdateProgressBarParameters != null && operation.LocalizedUpdateProgressBarParameters.ContainsKey(locale.Parent.Parent))
            {
                UpdateProgressBarParameters localizedBodyParameters = operation.LocalizedUpdateProgressBarParameters[locale.Parent.Parent];
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    localizedBodyParameters,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: {locale.Parent.Parent.Name} resources are loaded");
            }
            else if (operation.DefaultUpdateProgressBarParameters != null)
            {
                // Default update parameters are used only after all three culture lookups miss.
                operationResult = new NotificationOperation(
                    operation.NotificationParameters,
                    operation.DefaultUpdateProgressBarParameters,
                    operation.CreateDateTime);
                log.Trace($"{operation.NotificationParameters.PluginId}: default resources are loaded");
            }

            return operationResult;
        }
    }
}
