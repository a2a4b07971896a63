/*
 * Provides one read-only, application-scoped setting through a single shared settings instance,
 * using the declared default path when configuration supplies none.
 */
using System.Configuration;

namespace BrilaLio.GlobalClasses
{
    /// <summary>
    /// Application settings; GlobalRegistryStartupLoc is the current user's startup key.
    /// </summary>
    public sealed class GlobalSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so concurrent callers can share it.
        /// </summary>
        public static GlobalSettings Default { get; } = (GlobalSettings)Synchronized(new GlobalSettings());

        [ApplicationScopedSetting]
        [DefaultSettingValue(@"Software\Microsoft\Windows\CurrentVersion\Run")]
        public string GlobalRegistryStartupLoc
        {
            get { return (string)this["GlobalRegistryStartupLoc"]; }
        }
    }
}
