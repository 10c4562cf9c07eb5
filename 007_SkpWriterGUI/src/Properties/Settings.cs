/*
 * Wraps user-scoped settings in typed properties: each getter and setter goes through the
 * ApplicationSettingsBase indexer by key. The DefaultSettingValue text is parsed to the property
 * type and used until a user value has been saved. One shared instance is exposed through Default.
 */
namespace SkpWriterGUI.Properties
{
    /// <summary>
    /// The user settings the main window loads at start and saves on close, with their defaults.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized marks the instance so its indexer can be used from several threads; the
        /// cast back holds because the object is still a Settings.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string xmlFile
        {
            // The key must equal the property name, because the indexer throws
            // SettingsPropertyNotFoundException for a name with no such property. The default is
            // an empty string, not null.
            get { return (string)this["xmlFile"]; }
            // A setter changes the value in memory only; it reaches the user's config file once
            // Save is called.
            set { this["xmlFile"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string skpFile
        {
            get { return (string)this["skpFile"]; }
            set { this["skpFile"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool load_texture
        {
            get { return (bool)this["load_texture"]; }
            set { this["load_texture"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool load_diffusecolor
        {
            get { return (bool)this["load_diffusecolor"]; }
            set { this["load_diffusecolor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool load_reliefFeature
        {
            get { return (bool)this["load_reliefFeature"]; }
            set { this["load_reliefFeature"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool default_filename
        {
            get { return (bool)this["default_filename"]; }
            set { this["default_filename"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool create_logfile
        {
            get { return (bool)this["create_logfile"]; }
            set { this["create_logfile"] = value; }
        }

        /// <summary>Index in the length unit box: 0 inches, 1 meters.</summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public int lengthUnit
        {
            // The unboxing cast works because the stored value has the property's type, int; the
            // default text 0 is converted to that type.
            get { return (int)this["lengthUnit"]; }
            set { this["lengthUnit"] = value; }
        }
    }
}
