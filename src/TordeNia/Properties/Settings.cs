/*
 * Holds the program's per-user settings as typed properties over ApplicationSettingsBase, each
 * reading and writing the base indexer under its own name. The single shared instance, Default,
 * serves the whole program. SettingsDialog edits it, and the tests call Reset to go back to the
 * defaults.
 */
using System.Configuration;
using System.Windows.Forms;

namespace TordeNia.Properties
{
    /// <summary>
    /// The user's settings, kept across starts; MainForm saves them when it closes.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access from several threads is serialized; the
        /// cast is needed because it returns the base type.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Repository
        {
            // The key must match the property name exactly, because the base indexer looks the
            // setting up by that name.
            get { return (string)this["Repository"]; }
            set { this["Repository"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastSearchTerm
        {
            get { return (string)this["LastSearchTerm"]; }
            set { this["LastSearchTerm"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ExcludeEvents
        {
            get { return (bool)this["ExcludeEvents"]; }
            set { this["ExcludeEvents"] = value; }
        }

        /// <summary>
        /// The default text is converted through the property's type, so it must be a member name
        /// of AutoCompleteMode.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("SuggestAppend")]
        public AutoCompleteMode TextBoxAutoCompleteMode
        {
            get { return (AutoCompleteMode)this["TextBoxAutoCompleteMode"]; }
            set { this["TextBoxAutoCompleteMode"] = value; }
        }

        /// <summary>
        /// Milliseconds, as the dialog's label says; the dialog only accepts 1 to 10000.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("300")]
        public int UpdateDelay
        {
            get { return (int)this["UpdateDelay"]; }
            set { this["UpdateDelay"] = value; }
        }

        /// <summary>
        /// The dialog accepts 1 to 10000 here too.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("50")]
        public int MaxDisplayedResults
        {
            get { return (int)this["MaxDisplayedResults"]; }
            set { this["MaxDisplayedResults"] = value; }
        }

        /// <summary>
        /// 0 is ByName, the first FunctionFilterType member, because SettingsDialog lists the names
        /// in enum order and stores the selected index.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int FunctionFilterIndex
        {
            get { return (int)this["FunctionFilterIndex"]; }
            set { this["FunctionFilterIndex"] = value; }
        }

        /// <summary>
        /// This option, Repository and FunctionFilterIndex are the three settings whose change
        /// makes SettingsDialog report NeedsCaching.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IncudeComments
        {
            get { return (bool)this["IncudeComments"]; }
            set { this["IncudeComments"] = value; }
        }
    }
}
