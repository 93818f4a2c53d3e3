namespace NGA.Manager.Interfaces;

/// <summary>
/// The preferences that the preferences plugin stores: a user's, by the user's SID, and the system's, each by
/// its preference id.
/// </summary>
public interface IPreference
{
    Task<string> GetUserPreferenceAsync(string userSid, Guid preferenceId);

    Task SetUserPreferenceAsync(string userSid, Guid preferenceId, string preferenceData);

    Task<bool> UserPreferenceExistAsync(string userSid, Guid preferenceId);

    Task<string> GetSystemPreferenceAsync(Guid preferenceId);

    Task SetSystemPreferenceAsync(Guid preferenceId, string preferenceData);

    Task<bool> SystemPreferenceExistAsync(Guid preferenceId);
}
