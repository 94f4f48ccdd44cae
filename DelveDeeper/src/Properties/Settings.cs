// The user settings a Windows project generates as Properties/Settings.Designer.cs, written out
// by hand. ApplicationSettingsBase (package System.Configuration.ConfigurationManager) keeps them
// in user.config under the user's local application data folder.
namespace DelveDeeper.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        // Volumes run 0 to 9 and are heard as Master * category / 81, so 9 is the sound banks'
        // own mix, which is also what plays before any volume is changed.
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9")]
        public int Master
        {
            get { return ((int)(this["Master"])); }
            set { this["Master"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9")]
        public int Music
        {
            get { return ((int)(this["Music"])); }
            set { this["Music"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9")]
        public int Effects
        {
            get { return ((int)(this["Effects"])); }
            set { this["Effects"] = value; }
        }

        // Saturations index GameOptions' five strings (0 to 4); 2 is the middle one.
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int Monsters
        {
            get { return ((int)(this["Monsters"])); }
            set { this["Monsters"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int Minerals
        {
            get { return ((int)(this["Minerals"])); }
            set { this["Minerals"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int Relics
        {
            get { return ((int)(this["Relics"])); }
            set { this["Relics"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Tutorial
        {
            get { return ((bool)(this["Tutorial"])); }
            set { this["Tutorial"] = value; }
        }
    }
}
