namespace VideoEntryPhoneConfigurator.Properties
{
    /// <summary>
    /// The user's settings, kept between runs.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The language chosen in the Settings menu.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("English")]
        public global::Pelledor.CSharpCommon.Language Language
        {
            get { return ((global::Pelledor.CSharpCommon.Language)(this["Language"])); }
            set { this["Language"] = value; }
        }
    }
}
