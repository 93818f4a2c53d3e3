/*
 * Builds one WebBrowserInfoEx record per browser found in the Windows registry, filling security
 * and privacy fields from registry values, per-user preference files and the current user's
 * certificate store. GetAllWebBrowserInfo lists subkeys under StartMenuInternet, adds one extra
 * executable path from the OperaBrowserRegistryLocation keys, and derives each browser's path,
 * name and version. It fills defaults and then passes the record to one of three Update methods,
 * chosen by a substring of the derived name. UpdateIEBrowserSettings maps Internet Settings zone
 * values, while UpdateFirefoxBrowserSettings and UpdateChromiumBrowserSettings search the text of
 * a preference file, using ExtractSettingSection to cut out the text after a key.
 * GetBrowserPathArguments reads the open command of a matching HKEY_CLASSES_ROOT class and returns
 * what follows the executable. A failure for one browser is logged and that browser is skipped; a
 * failure outside the loop is logged and the method returns null.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using Torritix.Client.Framework.Common;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;
    using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
    using Microsoft.Win32;

    /// <summary>
    /// Handles collecting web browser information from the system.
    /// </summary>
    /// <param name="log">dtp log</param>
    public class WebBrowserRetriever(IDtpLog log) : DebugExProperty(log), IWebBrowserRetriever
    {
        /// <summary>
        /// Appended to the roaming application data folder, which has no trailing backslash, so
        /// this string supplies the separators on both sides that the later profile path
        /// concatenation relies on.
        /// </summary>
        private const string FirefoxSettingsFolder = @"\Mozilla\Firefox\Profiles\";
        private const string FirefoxLocalCertificateFolder = @"%USERPROFILE%\AppData\Local\Mozilla\Certificates";
        private const string FirefoxRoamingCertificateFolder = @"%USERPROFILE%\AppData\Roaming\Mozilla\Certificates";
        /// <summary>
        /// Current-user zone key; IESettingsKeyLM is opened instead only when this one cannot be
        /// opened.
        /// </summary>
        private const string IESettingsKey = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Internet Settings\Zones\3";
        private const string IEPopupBlockerKey = @"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\New Windows";
        private const string WowNodeStartMenuInternetRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Clients\StartMenuInternet";
        private const string StartMenuInternetRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Clients\StartMenuInternet";
        private const string DefaultBrowserRegistryPath = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";
        /// <summary>
        /// Value names under the zone key whose binary data is rendered as hyphenated hex and
        /// searched for the Cookie*Code substrings.
        /// </summary>
        private const string FirstPartyCookieRegistryKey = "{AEBA21FA-782A-4A90-978D-B72164C80120}";
        private const string ThirdPartyCookieRegistryKey = "{A8A88C49-5EB2-4990-A1A2-0876022C854F}";
        /// <summary>
        /// Written in the form BitConverter.ToString produces, uppercase hex pairs joined by
        /// hyphens, so a plain substring test can find them; comparisons ignore case.
        /// </summary>
        private const string CookieAllowedCode = "14-1A-15-2A";
        private const string CookiePromptedCode = "14-1A-15-3B";
        private const string CookieBlockedCode = "14-1A-15-39";
        private const string SessionCookieAllowedCode = "20-1B-28-18-36-32";
        private const string BrowserNameChrome = "Chrome";
        private const string BrowserNameEdge = "Edge";
        private const string BrowserNameFirefox = "Firefox";
        private const string BrowserNameOpera = "Opera";
        private const string BrowserNameIE = "IE";
        /// <summary>
        /// Only these two zone action values are distinguished; every other integer, including a
        /// missing value, is reported as allowed.
        /// </summary>
        private const int BlockedId = 3;
        private const int PromptId = 1;
        private const string IESettingsKeyLM = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Internet Settings\Zones\3";
        /// <summary>
        /// Appended to a browser or class key to reach its open command, whose default value holds
        /// the executable path.
        /// </summary>
        private const string BrowserPropertiesRegistryPath = @"\shell\open\command";
        private const string OperaBrowserRegistryLocationLM = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\opera.exe";
        private const string OperaBrowserRegistryLocationCU = @"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\opera.exe";
        /// <summary>
        /// A Firefox profile directory is a candidate only if its name contains this text, compared
        /// ignoring case.
        /// </summary>
        private const string FirefoxDefaultReleaseDirectoryName = @"default-release";
        private const string FirefoxPrefsJsFileName = @"prefs.js";
        /// <summary>
        /// Firefox settings are matched as literal text, so the quoting and the single space after
        /// the comma must match the file exactly for a setting to be detected.
        /// </summary>
        private const string FirefoxJavascriptDisabledSetting = @"""javascript.enabled"", false";
        private const string FirefoxCookiesDisabledSetting = @"""network.cookie.cookieBehavior"", 5";
        private const string FirefoxMetaRefreshDisabledSetting = @"""accessibility.blockautorefresh"", true";
        private const string FirefoxViewMixedContentDisabledSetting = @"""security.mixed_content.block_active_content"", false";
        private const string FirefoxPopupBlockerDisabledSetting = @"""dom.disable_open_during_load"", false";
        private const string FirefoxBrowserContentBlockingCategory = @"browser.contentblocking.category";
        private const string FirefoxStrictSecuritySetting = @"strict";
        private const string FirefoxStandardSecuritySetting = @"standard";
        private const string FirefoxUnvisitedSiteCookieKey = @"""network.cookie.cookieBehavior"", 4";
        private const string FirefoxBlockedCookiesKey = @"""network.cookie.cookieBehavior"", 2";
        private const string FirefoxThirdPartyCookiesKey = @"""network.cookie.cookieBehavior"", 1";
        private const string FirefoxCookiesAllowedKey = @"""network.cookie.cookieBehavior"", 0";
        private const string SoftwarePoliciesRegistryPath = @"\SOFTWARE\Policies";
        private const string ChromeSettingsFolderKey = @"\Google\Chrome";
        private const string EdgeSettingsFolderKey = @"\Microsoft\Edge";
        private const string OperaSettingsFolderKey = @"\Opera Software\Opera Stable\Preferences";
        private const string ChromiumSettingsFileKey = @"\User Data\Default\Preferences";
        /// <summary>
        /// The text after this key, up to the first closing brace, is searched for the content
        /// setting values below.
        /// </summary>
        private const string ChromiumSettingsIdentifier = "default_content_setting_values";
        private const string ChromiumSecurityIdentifier = "safebrowsing";
        private const string ChromiumDownloadRestrictions = "DownloadRestrictions";
        /// <summary>
        /// Matched as exact text with no space after the colon, so differently spaced content is
        /// not recognised.
        /// </summary>
        private const string ChromiumJavascriptDisabledSetting = @"""javascript"":2";
        private const string ChromiumPopupBlockedSetting = @"""popups"":1";
        private const string ChromiumCookiesBlockedSetting = @"""cookies"":2";
        private const string ChromiumSecuritySettingEnabled = @"""enabled"":true";
        private const string ChromiumSecuritySettingDisabled = @"""enabled"":false";
        private const string ChromiumSecuritySettingEnhanced = @"""enhanced"":true";
        private const string ChromiumSecuritySettingNotEnhanced = @"""enhanced"":false";
        /// <summary>
        /// Compared with the DownloadRestrictions policy string; any other value, including an
        /// empty one, maps to NoSpecialRestrictions.
        /// </summary>
        private const string ChromiumBlockDangerousDownloadsKey = "1";
        private const string ChromiumBlockPotentiallyDangerousDownloadsKey = "2";
        private const string ChromiumBlockAllDownloadsKey = "3";
        private const string ChromiumCookiesSettingsKeyword = @"""cookie_controls_mode""";
        /// <summary>
        /// Zone action value names, each read as an integer from the zone key and mapped through
        /// BlockedId and PromptId.
        /// </summary>
        private const string IEJavascriptKeyDWORD = "1400";
        private const string IEJavaKeyDWORD = "1402";
        private const string IEMixedContentKeyDWORD = "1609";
        private const string IEMETAREFRESHKeyDWORD = "1608";
        private const string IEDownloadSignedActiveXControls = "1001";
        private const string IEDownloadUnsignedActiveXControls = "1004";
        private const string IERunActiveXControls = "1200";
        private const string IEAutomaticPromptingActiveXControl = "2201";
        private const string IEScriptActiveXControlsAsSafe = "1405";
        private const string IEFileDownload = "1803";
        /// <summary>
        /// CurrentLevel must equal one of these exactly; any other value is reported as
        /// LowSecurity.
        /// </summary>
        private const int IEMediumHighSecurityRegistryValue = 70912;
        private const int IEMediumSecurityRegistryValue = 69632;
        private const int IEHighSecurityRegistryValue = 73728;
        private const string IESecurityLevel = "CurrentLevel";
        private const string IEPopupMgrRegistryKey = "PopupMgr";
        private const string IEBrowserPathArgumentsName = "IE";
        private const string IESettingsLocation = @"Control Panel\Internet Options";
        private const string DefaultBrowserProgramIdKey = "Progid";
        /// <summary>
        /// Name of the personal certificate store, opened for the current user.
        /// </summary>
        private const string MyCertificateStoreName = "MY";

        /// <summary>
        /// Kept for error reporting; the same log is also handed to the base class.
        /// </summary>
        private readonly IDtpLog _log = log;

        /// <inheritdoc/>
        public IEnumerable<WebBrowserInfoEx> GetAllWebBrowserInfo()
        {
            // Added to every record's Capability; the same array instance is shared by all records
            // built in one call.
            string[] fieldpath = ["Software", "Security", "WebBrowser"];
            try
            {
                var browsers = new List<WebBrowserInfoEx>();
                // Counted once and shared by every record; the Firefox branch may replace it with
                // a count of certificate files.
                var clientCertificateCount = GetMachineCertificatesCount();
                // Lowercased ProgId of the http UserChoice, or empty when absent; a browser counts
                // as default when this contains its derived name, e.g. a ProgId "xyzhtml" marks a
                // browser named "Xyz".
                var defaultBrowserName = GetDefaultBrowserName().ToLower(); 
                // The WOW6432Node list is used when it opens, otherwise the native one; if neither
                // opens, GetSubKeyNames throws and the outer catch returns null.
                using (RegistryKey browsersKey = RegistryHelper.OpenRegistryKeyFromFullName(WowNodeStartMenuInternetRegistryPath) ?? RegistryHelper.OpenRegistryKeyFromFullName(StartMenuInternetRegistryPath))
                {
                    var browserKeys = new List<string>(browsersKey.GetSubKeyNames());
                    if (browserKeys != null)
                    {
                        // This entry is an executable path rather than a subkey name, current user
                        // first then local machine, which is why the loop treats any key
                        // containing BrowserNameOpera as a path.
                        browserKeys.Add(ReadStringRegistryValue(OperaBrowserRegistryLocationCU, null) ?? ReadStringRegistryValue(OperaBrowserRegistryLocationLM, null));
                    }
                    foreach (var key in browserKeys)
                    {
                        try
                        {
                            // Other subkey names are resolved through the default value of their
                            // open command; an empty result skips the entry.
                            var path = key.Contains(BrowserNameOpera, StringComparison.OrdinalIgnoreCase) ? key : RegistryHelper.GetRegKeyString(browsersKey.OpenSubKey(key + BrowserPropertiesRegistryPath), string.Empty, string.Empty);
                            if (string.IsNullOrEmpty(path))
                            {
                                continue;
                            }

                            // Quotes are removed so that a value such as "C:\Apps\Foo.exe" becomes
                            // C:\Apps\Foo.exe before it is used as a file path.
                            path = path.Replace("\"", string.Empty);
                            // Name is the last path segment without ".exe" (case-sensitive), e.g.
                            // C:\Apps\Foo.exe gives "Foo", and a segment "launcher" becomes
                            // "Opera" because that replace ignores case.
                            var name = path[(path.LastIndexOf("\\") + 1)..].Replace(".exe", string.Empty).Replace("Launcher", BrowserNameOpera, StringComparison.OrdinalIgnoreCase);
                            // A version lookup error is only logged; the record is still built
                            // with whatever version was returned.
                            var (productVersion, errorMessage) = FileVersionInfoHelper.GetProductVersion(path);
                            if (!string.IsNullOrEmpty(errorMessage))
                            {
                                _log.Error("Failure during the collection of Software Inventory information.").Debug("GetAllWebBrowserInfo: " + errorMessage);
                            }

                            // Settings starts as local application data, which the Chromium branch
                            // extends into a file path; JavaScript allowed and popup blocker on
                            // stand until a browser branch finds otherwise.
                            var webBrowserInfo = new WebBrowserInfo()
                            {
                                Path = path,
                                Name = name,
                                IsDefaultBrowser = defaultBrowserName.Contains(name, StringComparison.OrdinalIgnoreCase),
                                Settings = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                JavaScripts = WebBrowserInfo.Types.BrowserSettingOption.Allowed,
                                IsPopupBlockerTurnedOn = true,
                                ViewMixedContent = default,
                                MetaRefresh = default,
                                Version = productVersion,
                                ClientCertificates = clientCertificateCount,
                            };

                            // Markers are tested in this order, so a name containing more than one
                            // takes the first branch; a name matching none keeps the defaults set
                            // above.
                            if (name.Contains(BrowserNameChrome, StringComparison.OrdinalIgnoreCase) || name.Contains(BrowserNameEdge, StringComparison.OrdinalIgnoreCase) || name.Contains(BrowserNameOpera, StringComparison.OrdinalIgnoreCase))
                            {
                                this.UpdateChromiumBrowserSettings(webBrowserInfo);
                            }
                            else if (name.Contains(BrowserNameFirefox, StringComparison.OrdinalIgnoreCase))
                            {
                                this.UpdateFirefoxBrowserSettings(webBrowserInfo);
                            }
                            else if (name.Contains(BrowserNameIE, StringComparison.OrdinalIgnoreCase))
                            {
                                this.UpdateIEBrowserSettings(webBrowserInfo);
                            }

                            webBrowserInfo.Capability.Add(fieldpath);
                            // Any browser left with no cookie entry, such as one no branch handled
                            // or IE with no matching codes, is reported as Allowed.
                            if (webBrowserInfo.Cookies.Count == 0)
                            {
                                webBrowserInfo.Cookies.Add(WebBrowserInfo.Types.CookiesSettingOption.Allowed);
                            }

                            // Falls back to the path when a branch left the name blank; the item
                            // id is built from this final name, so two records with the same name
                            // get the same id.
                            webBrowserInfo.Name = !string.IsNullOrWhiteSpace(webBrowserInfo.Name) ? webBrowserInfo.Name : webBrowserInfo.Path;
                            browsers.Add(new WebBrowserInfoEx()
                            {
                                ItemId = new Sdk.Common.Identifiers.ItemId($"WebBrowser_{webBrowserInfo.Name}"),
                                CollectionTime = DateTime.UtcNow,
                                Data = webBrowserInfo,
                            });
                        }
                        catch (Exception ex)
                        {
                            // Failure of one browser is logged with its key and the loop moves to
                            // the next key.
                            _log.Error("Failure during the collection of Software Inventory information.").Debug(ex, $"failed to read info of '{key}'");
                        }
                    }

                    return browsers;
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of Software Inventory information.").Debug($"{nameof(GetAllWebBrowserInfo)}: {ex}");
                // Null rather than an empty list signals that the collection itself failed.
                return null;
            }
        }

        /// <summary>
        /// Counts certificates in the current user's personal store; OpenExistingOnly makes Open
        /// throw if the store does not exist, and that exception reaches the caller's outer catch.
        /// </summary>
        private static int GetMachineCertificatesCount()
        {
            using (var store = new X509Store(MyCertificateStoreName, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.OpenExistingOnly);
                // Matches certificates whose validity period includes the present local time;
                // passing false means no chain validation is done.
                var certs = store.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, false);
                return certs?.Count ?? 0;
            }
        }

        /// <summary>
        /// Replaces Name and Settings with fixed values, then maps zone 3 actions, the security
        /// level and cookie codes into the record.
        /// </summary>
        private void UpdateIEBrowserSettings(WebBrowserInfo browser)
        {
            browser.Settings = IESettingsLocation;
            browser.Name = BrowserNameIE;
            // Only the exact string "0" under PopupMgr turns the blocker off; any other value, or
            // none, leaves the default on.
            if (string.Equals(ReadStringRegistryValue(IEPopupBlockerKey, IEPopupMgrRegistryKey), "0"))
            {
                browser.IsPopupBlockerTurnedOn = false;
            }

            using (RegistryKey key = RegistryHelper.OpenRegistryKeyFromFullName(IESettingsKey) ?? RegistryHelper.OpenRegistryKeyFromFullName(IESettingsKeyLM))
            {
                // With neither zone key present, PathArguments is not set and no cookie entry is
                // added, so the caller's Allowed default applies.
                if (key == null)
                {
                    return;
                }

                var regValue = RegistryHelper.GetRegKeyInt(key, IEJavascriptKeyDWORD);
                // Each zone action maps 3 to Blocked and 1 to Prompt; every other value,
                // including a missing one, maps to Allowed.
                browser.JavaScripts = regValue.Equals(BlockedId) ? WebBrowserInfo.Types.BrowserSettingOption.Blocked : regValue.Equals(PromptId) ? WebBrowserInfo.Types.BrowserSettingOption.Prompt : WebBrowserInfo.Types.BrowserSettingOption.Allowed;
                // Each remaining zone action uses the same 3-Blocked, 1-Prompt, otherwise-Allowed
                // mapping.
                regValue = RegistryHelper.GetRegKeyInt(key, IEJavaKeyDWORD);
                browser.JavaPermissions = regValue.Equals(BlockedId) ? WebBrowserInfo.Types.BrowserSettingOption.Blocked : regValue.Equals(PromptId) ? WebBrowserInfo.Types.BrowserSettingOption.Prompt : WebBrowserInfo.Types.BrowserSettingOption.Allowed;
                regValue = RegistryHelper.GetRegKeyInt(key, IEMixedContentKeyDWORD);
                browser.ViewMixedContent = regValue.Equals(BlockedId) ? WebBrowserInfo.Types.BrowserSettingOption.Blocked : regValue.Equals(PromptId) ? WebBrowserInfo.Types.BrowserSettingOption.Prompt : WebBrowserInfo.Types.BrowserSettingOption.Allowed;
                regValue = RegistryHelper.GetRegKeyInt(key, IEDownloadSignedActiveXControls);
                browser.DownloadSignedActiveXControls = regValue.Equals(BlockedId) ? WebBrowserInfo.Types.BrowserSettingOption.Blocked : regValue.Equals(PromptId) ? WebBrowserInfo.Types.BrowserSettingOption.Prompt : WebBrowserInfo.Types.BrowserSettingOption.Allowed;
                regValue = RegistryHelper.GetRegKeyInt(key, IEDownloadUnsignedActiveXControls);
                browser.DownloadUnsignedActiveXControls = regValue.Equals(BlockedId) ? WebBrowserInfo.Types.BrowserSettingOption.Blocked : regValue.Equals(PromptId) ? WebBrowserInfo.Types.BrowserSettingOption.Prompt : WebBrowserInfo.Types.BrowserSettingOption.Allowed;
                regValue = RegistryHelper.GetRegKeyInt(key, IERunActiveXControls);
                browser.RunActiveXControlsAndPlugins = regValue.Equals(BlockedId) ? WebBrowserInfo.Types.BrowserSettingOption.Blocked : regValue.Equals(PromptId) ? WebBrowserInfo.Types.BrowserSettingOption.Prompt : WebBrowserInfo.Types.BrowserSettingOption.Allowed;
                regValue = RegistryHelper.GetRegKeyInt(key, IEAutomaticPromptingActiveXControl);
                browser.AutomaticPromptingForActiveXControls = regValue.Equals(BlockedId) ? WebBrowserInfo.Types.BrowserSettingOption.Blocked : regValue.Equals(PromptId) ? WebBrowserInfo.Types.BrowserSettingOption.Prompt : WebBrowserInfo.Types.BrowserSettingOption.Allowed;
                regValue = RegistryHelper.GetRegKeyInt(key, IEMETAREFRESHKeyDWORD);
                browser.MetaRefresh = regValue.Equals(BlockedId) ? WebBrowserInfo.Types.BrowserSettingOption.Blocked : regValue.Equals(PromptId) ? WebBrowserInfo.Types.BrowserSettingOption.Prompt : WebBrowserInfo.Types.BrowserSettingOption.Allowed;
                regValue = RegistryHelper.GetRegKeyInt(key, IEScriptActiveXControlsAsSafe);
                browser.ScriptActiveXControlsMarkedAsSafeForScripting = regValue.Equals(BlockedId) ? WebBrowserInfo.Types.BrowserSettingOption.Blocked : regValue.Equals(PromptId) ? WebBrowserInfo.Types.BrowserSettingOption.Prompt : WebBrowserInfo.Types.BrowserSettingOption.Allowed;
                regValue = RegistryHelper.GetRegKeyInt(key, IEFileDownload);
                // File downloads use the separate ItemOrFileDownloadOption enum with the same
                // 3/1/other mapping.
                browser.ItemOrFileDownloads = regValue.Equals(BlockedId) ? WebBrowserInfo.Types.ItemOrFileDownloadOption.Blocked : regValue.Equals(PromptId) ? WebBrowserInfo.Types.ItemOrFileDownloadOption.Prompt : WebBrowserInfo.Types.ItemOrFileDownloadOption.Allowed;
                // E.g. a CurrentLevel equal to IEMediumSecurityRegistryValue gives MediumSecurity,
                // while any unlisted value gives LowSecurity.
                regValue = RegistryHelper.GetRegKeyInt(key, IESecurityLevel);
                browser.BrowserSecurityLevel = regValue switch
                {
                    IEMediumHighSecurityRegistryValue => WebBrowserInfo.Types.BrowserSecurityLevelOption.MediumHighSecurity,
                    IEMediumSecurityRegistryValue => WebBrowserInfo.Types.BrowserSecurityLevelOption.MediumSecurity,
                    IEHighSecurityRegistryValue => WebBrowserInfo.Types.BrowserSecurityLevelOption.HighSecurity,
                    _ => WebBrowserInfo.Types.BrowserSecurityLevelOption.LowSecurity,
                };

                // The empty-string default means a missing value comes back as a string, which the
                // byte array test below turns into empty text that matches no code.
                var data = key.GetValue(FirstPartyCookieRegistryKey, string.Empty);
                if (data != null)
                {
                    // BitConverter.ToString renders bytes {0x0A, 0xFF} as "0A-FF"; non-binary data
                    // yields empty text.
                    var resultData = data is byte[] bytes ? BitConverter.ToString(bytes) : string.Empty;

                    // Prompt is tested before blocked and allowed, so when several codes occur
                    // in the same data, prompted wins.
                    var cookieSetting = resultData.Contains(CookiePromptedCode, StringComparison.OrdinalIgnoreCase) 
                        ? WebBrowserInfo.Types.CookiesSettingOption.FirstPartyCookiesPrompt 
                        : resultData.Contains(CookieBlockedCode, StringComparison.OrdinalIgnoreCase) 
                        ? WebBrowserInfo.Types.CookiesSettingOption.FirstPartyCookiesBlocked 
                        : resultData.Contains(CookieAllowedCode, StringComparison.OrdinalIgnoreCase) 
                        ? WebBrowserInfo.Types.CookiesSettingOption.FirstPartyCookiesAllowed 
                        : (WebBrowserInfo.Types.CookiesSettingOption?)null;

                    if (cookieSetting.HasValue)
                    {
                        browser.Cookies.Add(cookieSetting.Value);
                    }
                }

                data = key.GetValue(ThirdPartyCookieRegistryKey, string.Empty);
                if (data != null)
                {
                    // Third-party data uses the same precedence as first-party, but a blocked code
                    // maps to the general Blocked option.
                    var resultData = data is byte[] bytes ? BitConverter.ToString(bytes) : string.Empty;

                    var cookieSetting = resultData.Contains(CookiePromptedCode, StringComparison.OrdinalIgnoreCase) 
                        ? WebBrowserInfo.Types.CookiesSettingOption.ThirdPartyCookiesPrompt
                        : resultData.Contains(CookieBlockedCode, StringComparison.OrdinalIgnoreCase)
                        ? WebBrowserInfo.Types.CookiesSettingOption.Blocked
                        : resultData.Contains(CookieAllowedCode, StringComparison.OrdinalIgnoreCase)
                        ? WebBrowserInfo.Types.CookiesSettingOption.ThirdPartyCookiesAllowed
                        : (WebBrowserInfo.Types.CookiesSettingOption?)null;


                    if (cookieSetting.HasValue)
                    {
                        browser.Cookies.Add(cookieSetting.Value);
                    }

                    // The session code is checked on its own, so it can add a second entry after
                    // the third-party one.
                    if (resultData.Contains(SessionCookieAllowedCode, StringComparison.OrdinalIgnoreCase))
                    {
                        browser.Cookies.Add(WebBrowserInfo.Types.CookiesSettingOption.SessionsCookiesAllowed);
                    }
                }

                // IEBrowserPathArgumentsName is used as the class-name prefix searched under
                // HKEY_CLASSES_ROOT.
                browser.PathArguments = this.GetBrowserPathArguments(IEBrowserPathArgumentsName);
            }
        }

        /// <summary>
        /// Picks the most recently accessed prefs.js among default-release profiles, reads settings
        /// from it by literal substring, and counts certificate files.
        /// </summary>
        private void UpdateFirefoxBrowserSettings(WebBrowserInfo browser)
        {
            browser.Name = BrowserNameFirefox;
            browser.Settings = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (!string.IsNullOrEmpty(browser.Settings))
            {
                browser.Settings += FirefoxSettingsFolder;
                if (System.IO.Directory.Exists(browser.Settings))
                {
                    var firefoxInfo = new System.IO.DirectoryInfo(browser.Settings);
                    var profiles = firefoxInfo.GetDirectories();
                    DateTime? recentDateProfile = null;
                    string settingsFile = string.Empty;
                    // The first candidate is always taken; a later one replaces it only when its
                    // prefs.js access time is strictly later.
                    foreach (System.IO.DirectoryInfo profile in profiles.Where(f => f.Name.Contains(FirefoxDefaultReleaseDirectoryName, StringComparison.OrdinalIgnoreCase)))
                    {
                        if (recentDateProfile.HasValue)
                        {
                            // A missing prefs.js reports the earliest possible file time, so it
                            // never displaces a candidate already chosen.
                            var accessedTime = System.IO.File.GetLastAccessTime(browser.Settings + System.IO.Path.Combine(profile.Name, FirefoxPrefsJsFileName));
                            if (!(accessedTime > recentDateProfile))
                            {
                                continue;
                            }
                        }

                        // Settings already ends with a backslash, so appending "profile\prefs.js"
                        // forms the full file path.
                        settingsFile = browser.Settings + System.IO.Path.Combine(profile.Name, FirefoxPrefsJsFileName);
                        recentDateProfile = System.IO.File.GetLastAccessTime(settingsFile);
                    }

                    // With no matching profile this sets Settings to empty, so the File.Exists
                    // test below fails and defaults remain.
                    browser.Settings = settingsFile;
                }
            }

            // Also fails when the profiles folder does not exist, because Settings then names a
            // directory rather than a file.
            if (System.IO.File.Exists(browser.Settings))
            {
                    var settingsData = System.IO.File.ReadAllText(browser.Settings);
                    if (settingsData != string.Empty)
                    {
                        browser.JavaScripts = settingsData.Contains(FirefoxJavascriptDisabledSetting, StringComparison.OrdinalIgnoreCase) ? WebBrowserInfo.Types.BrowserSettingOption.Blocked : WebBrowserInfo.Types.BrowserSettingOption.Allowed;
                        // Cookie behaviours are tested in the order 0, 5, 4, 2, 1; a file with
                        // none of these lines is reported as CrossSiteCookiesBlocked.
                        WebBrowserInfo.Types.CookiesSettingOption cookieSetting = settingsData.Contains(FirefoxCookiesAllowedKey, StringComparison.OrdinalIgnoreCase) ? WebBrowserInfo.Types.CookiesSettingOption.Allowed : settingsData.Contains(FirefoxCookiesDisabledSetting, StringComparison.OrdinalIgnoreCase) ? WebBrowserInfo.Types.CookiesSettingOption.LetFirefoxDecides : settingsData.Contains(FirefoxUnvisitedSiteCookieKey, StringComparison.OrdinalIgnoreCase) ? WebBrowserInfo.Types.CookiesSettingOption.AllowCookiesFromSitesUserWontVisit : settingsData.Contains(FirefoxBlockedCookiesKey, StringComparison.OrdinalIgnoreCase) ? WebBrowserInfo.Types.CookiesSettingOption.Blocked : settingsData.Contains(FirefoxThirdPartyCookiesKey, StringComparison.OrdinalIgnoreCase) ? WebBrowserInfo.Types.CookiesSettingOption.ThirdPartyCookiesAllowed : WebBrowserInfo.Types.CookiesSettingOption.CrossSiteCookiesBlocked;
                        browser.Cookies.Add(cookieSetting);
                        browser.MetaRefresh = settingsData.Contains(FirefoxMetaRefreshDisabledSetting, StringComparison.OrdinalIgnoreCase) ? WebBrowserInfo.Types.BrowserSettingOption.Blocked : WebBrowserInfo.Types.BrowserSettingOption.Allowed;
                        browser.ViewMixedContent = settingsData.Contains(FirefoxViewMixedContentDisabledSetting, StringComparison.OrdinalIgnoreCase) ? WebBrowserInfo.Types.BrowserSettingOption.Blocked : WebBrowserInfo.Types.BrowserSettingOption.Allowed;
                        browser.IsPopupBlockerTurnedOn = !settingsData.Contains(FirefoxPopupBlockerDisabledSetting, StringComparison.OrdinalIgnoreCase);
                        var index = settingsData.IndexOf(FirefoxBrowserContentBlockingCategory);
                        if (index > -1)
                        {
                            // Starts one past the key to skip its closing quote and stops at ");",
                            // e.g. "browser.contentblocking.category", "strict"); yields ,
                            // "strict".
                            var settingResult = ExtractSettingSection(settingsData, index + FirefoxBrowserContentBlockingCategory.Length + 1, ");");
                            // Strict maps to EnhancedProtection, standard to StandardProtection,
                            // anything else to CustomProtection; without the key the level is left
                            // unchanged.
                            browser.BrowserSecurityLevel = settingResult.Contains(FirefoxStrictSecuritySetting, StringComparison.OrdinalIgnoreCase) ? WebBrowserInfo.Types.BrowserSecurityLevelOption.EnhancedProtection : settingResult.Contains(FirefoxStandardSecuritySetting, StringComparison.OrdinalIgnoreCase) ? WebBrowserInfo.Types.BrowserSecurityLevelOption.StandardProtection : WebBrowserInfo.Types.BrowserSecurityLevelOption.CustomProtection;
                        }
                }
            }

            // Set to this fixed value whether or not a settings file was found.
            browser.ItemOrFileDownloads = WebBrowserInfo.Types.ItemOrFileDownloadOption.DownloadAsksForSavingLocation;

            // The local folder takes precedence over the roaming one, and either file count
            // replaces the certificate store count set by the caller.
            if (System.IO.Directory.Exists(FirefoxLocalCertificateFolder))
            {
                System.IO.DirectoryInfo certificateInfo = new(FirefoxLocalCertificateFolder);
                browser.ClientCertificates = certificateInfo.GetFiles().Length;
            }
            else if (System.IO.Directory.Exists(FirefoxRoamingCertificateFolder))
            {
                System.IO.DirectoryInfo certificateInfo = new(FirefoxRoamingCertificateFolder);
                browser.ClientCertificates = certificateInfo.GetFiles().Length;
            }

            browser.PathArguments = this.GetBrowserPathArguments(BrowserNameFirefox);
        }

        /// <summary>
        /// Turns the local application data path into a per-browser Preferences file, reads the
        /// DownloadRestrictions policy, then parses the file by substring.
        /// </summary>
        private void UpdateChromiumBrowserSettings(WebBrowserInfo browser)
        {
            var downloadSettings = string.Empty;
            // Settings holds the caller's local application data path; if it is empty, the name is
            // not normalised, no policy is read and PathArguments stays unset.
            if (!string.IsNullOrEmpty(browser.Settings))
            {
                if (browser.Name.Contains(BrowserNameChrome, StringComparison.OrdinalIgnoreCase))
                {
                    browser.Name = BrowserNameChrome;
                    browser.Settings += @"\Google\Chrome\User Data\Default\Preferences";
                    var downloadSettingForLocalMachine = ReadStringRegistryValue(Registry.LocalMachine.Name + @"\SOFTWARE\Policies\Google\Chrome", ChromiumDownloadRestrictions);
                    var downloadSettingForCurrentUser = ReadStringRegistryValue(Registry.CurrentUser.Name + @"\SOFTWARE\Policies\Google\Chrome", ChromiumDownloadRestrictions);
                    // The current-user policy wins when non-empty, e.g. user "3" and machine "1"
                    // gives "3"; both empty gives NoSpecialRestrictions below.
                    downloadSettings = !string.IsNullOrEmpty(downloadSettingForCurrentUser) ? downloadSettingForCurrentUser : downloadSettingForLocalMachine;
                    // The class-name prefix is the executable's file name without ".exe".
                    browser.PathArguments = this.GetBrowserPathArguments(browser.Path[(browser.Path.LastIndexOf("\\") + 1)..].Replace(".exe", string.Empty));
                }
                else if (browser.Name.Contains(BrowserNameEdge, StringComparison.OrdinalIgnoreCase))
                {
                    browser.Name = BrowserNameEdge;
                    browser.Settings += @"\Microsoft\Edge\User Data\Default\Preferences";
                    var downloadSettingForLocalMachine = ReadStringRegistryValue(Registry.LocalMachine.Name + @"\SOFTWARE\Policies\Microsoft\Edge", ChromiumDownloadRestrictions);
                    var downloadSettingForCurrentUser = ReadStringRegistryValue(Registry.CurrentUser.Name + @"\SOFTWARE\Policies\Microsoft\Edge", ChromiumDownloadRestrictions);
                    downloadSettings = !string.IsNullOrEmpty(downloadSettingForCurrentUser) ? downloadSettingForCurrentUser : downloadSettingForLocalMachine;
                    browser.PathArguments = this.GetBrowserPathArguments(browser.Path[(browser.Path.LastIndexOf("\\") + 1)..].Replace(".exe", string.Empty));
                }
                else if (browser.Name.Contains(BrowserNameOpera, StringComparison.OrdinalIgnoreCase))
                {
                    browser.Name = BrowserNameOpera;
                    // This branch replaces Settings from roaming application data and reads no
                    // download policy, so downloads always map to NoSpecialRestrictions.
                    browser.Settings = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + OperaSettingsFolderKey;
                    browser.PathArguments = this.GetBrowserPathArguments(BrowserNameOpera);
                }
            }

            if (System.IO.File.Exists(browser.Settings))
            {
                var settingsData = System.IO.File.ReadAllText(browser.Settings);
                // Baseline whenever the file exists; the safebrowsing and Edge checks below may
                // override it.
                browser.BrowserSecurityLevel = WebBrowserInfo.Types.BrowserSecurityLevelOption.StandardProtection;
                var index = settingsData.IndexOf(ChromiumSettingsIdentifier);
                // Text from one past the key to the first brace, e.g.
                // "default_content_setting_values":{"cookies":2,"popups":1} gives
                // :{"cookies":2,"popups":1.
                var settingResult = index > -1 ? ExtractSettingSection(settingsData, index + ChromiumSettingsIdentifier.Length + 1, "}") : string.Empty;
                // For an empty file only the baseline security level is set and no cookie entry is
                // added, leaving the caller's Allowed default.
                if (!string.IsNullOrEmpty(settingsData))
                {
                    // Mode 0 gives Allowed; mode 1 together with cookies blocked in the section
                    // gives Blocked; anything else gives ThirdPartyCookiesBlocked.
                    WebBrowserInfo.Types.CookiesSettingOption cookieSetting = settingsData.Contains(@"""cookie_controls_mode"":0", StringComparison.OrdinalIgnoreCase) ? WebBrowserInfo.Types.CookiesSettingOption.Allowed : settingsData.Contains(@"""cookie_controls_mode"":1", StringComparison.OrdinalIgnoreCase) && settingResult.Contains(ChromiumCookiesBlockedSetting, StringComparison.OrdinalIgnoreCase) ? WebBrowserInfo.Types.CookiesSettingOption.Blocked : WebBrowserInfo.Types.CookiesSettingOption.ThirdPartyCookiesBlocked;
                    browser.Cookies.Add(cookieSetting);
                    if (index > -1)
                    {
                        if (settingResult.Contains(ChromiumJavascriptDisabledSetting, StringComparison.OrdinalIgnoreCase))
                        {
                            browser.JavaScripts = WebBrowserInfo.Types.BrowserSettingOption.Blocked;
                        }

                        if (settingResult.Contains(ChromiumPopupBlockedSetting, StringComparison.OrdinalIgnoreCase))
                        {
                            browser.IsPopupBlockerTurnedOn = false;
                        }
                    }

                    // Uses the first occurrence of the key anywhere in the file, and its section
                    // is cut off at the first closing brace.
                    index = settingsData.IndexOf(ChromiumSecurityIdentifier);
                    if (index > -1)
                    {
                        settingResult = ExtractSettingSection(settingsData, index + ChromiumSecurityIdentifier.Length + 1, "}");
                        // Enabled plus enhanced gives EnhancedProtection, disabled plus not
                        // enhanced gives NoProtection, and any other combination gives
                        // StandardProtection.
                        browser.BrowserSecurityLevel = settingResult.Contains(ChromiumSecuritySettingEnabled, StringComparison.OrdinalIgnoreCase) && settingResult.Contains(ChromiumSecuritySettingEnhanced, StringComparison.OrdinalIgnoreCase) ? WebBrowserInfo.Types.BrowserSecurityLevelOption.EnhancedProtection : settingResult.Contains(ChromiumSecuritySettingDisabled, StringComparison.OrdinalIgnoreCase) && settingResult.Contains(ChromiumSecuritySettingNotEnhanced, StringComparison.OrdinalIgnoreCase) ? WebBrowserInfo.Types.BrowserSecurityLevelOption.NoProtection : WebBrowserInfo.Types.BrowserSecurityLevelOption.StandardProtection;
                    }

                    // The BrowserNameEdge browser always reports EdgeSecurity, whatever the
                    // safebrowsing section held.
                    if (browser.Name.Contains(BrowserNameEdge, StringComparison.OrdinalIgnoreCase))
                    {
                        browser.BrowserSecurityLevel = WebBrowserInfo.Types.BrowserSecurityLevelOption.EdgeSecurity;
                    }
                }
            }

            browser.ItemOrFileDownloads = downloadSettings == ChromiumBlockDangerousDownloadsKey ? WebBrowserInfo.Types.ItemOrFileDownloadOption.BlockDangerousDownloads : downloadSettings == ChromiumBlockPotentiallyDangerousDownloadsKey ? WebBrowserInfo.Types.ItemOrFileDownloadOption.BlockPotentiallyDangerousDownloads : downloadSettings == ChromiumBlockAllDownloadsKey ? WebBrowserInfo.Types.ItemOrFileDownloadOption.BlockAllDownloads : WebBrowserInfo.Types.ItemOrFileDownloadOption.NoSpecialRestrictions;
        }

        /// <summary>
        /// Returns the text from start up to, but not including, the first terminator at or after
        /// start, or to the end when there is none.
        /// </summary>
        private static string ExtractSettingSection(string data, int start, string terminator)
        {
            // Guards the slice when a key ends the text, e.g. start equal to the length returns
            // empty instead of throwing.
            if (start >= data.Length)
            {
                return string.Empty;
            }

            var end = data.IndexOf(terminator, start, StringComparison.Ordinal);
            return end > -1 ? data[start..end] : data[start..];
        }

        private string GetDefaultBrowserName()
        {
            // Returns empty rather than null so the caller's ToLower and Contains calls can run.
            return ReadStringRegistryValue(DefaultBrowserRegistryPath, DefaultBrowserProgramIdKey) ?? string.Empty;
        }

        private static string ReadStringRegistryValue(string path, string name)
        {
            // Opens the key by full name, reads one string value and disposes the key; callers
            // treat a null result as absent and fall back with ??.
            using (RegistryKey key = RegistryHelper.OpenRegistryKeyFromFullName(path))
            {
                return RegistryHelper.GetRegKeyString(key, name);
            }
        }

        private static int ReadIntegerValueFromRegistry(string path, string name)
        {
            using (RegistryKey key = RegistryHelper.OpenRegistryKeyFromFullName(path))
            {
                return RegistryHelper.GetRegKeyInt(key, name);
            }
        }

        /// <summary>
        /// Finds the first HKEY_CLASSES_ROOT subkey whose name starts with browserName, ignoring
        /// case, and returns what follows the executable in its open command, or empty.
        /// </summary>
        private string GetBrowserPathArguments(string browserName)
        {
            // Every class name is enumerated, and the first match in the order the registry
            // returns them is used.
            string registryPath = Registry.ClassesRoot.GetSubKeyNames().ToList().FirstOrDefault(x => x.StartsWith(browserName, StringComparison.OrdinalIgnoreCase));
            if (!string.IsNullOrEmpty(registryPath))
            {
                var results = ReadStringRegistryValue(@"HKEY_CLASSES_ROOT\" + registryPath + BrowserPropertiesRegistryPath, null);
                if (!string.IsNullOrEmpty(results) && results.Contains(".exe"))
                {
                    // Adding 5 skips ".exe" and the character after it, e.g. "C:\b\x.exe" -- "%1"
                    // yields -- "%1" with its leading space.
                    return results[(results.IndexOf(".exe") + 5)..];
                }
            }

            return string.Empty;
        }
    }
}
