/*
 * Internal flag contract; the init accessor lets AllowConcurrentCalls be set only while the object
 * is being initialized.
 */
namespace Torritix.TechHub.Common.Utilities.BaseClasses
{
    internal interface IConcurrencyControl
    {
        bool AllowConcurrentCalls { get; init; }
    }
}
