/*
 * Builds and holds one named configuration entry: a type Guid, enabled and deletable flags, an
 * ordered list of Parameter objects and an optional Credential, all mapped to XML attributes and
 * elements. The static factories each return a preset for a particular feature, with parameter
 * identifiers from DomainSettingIdentifiers, so callers can later read values back by those same
 * Guids. GetParameterValue and GetParameterValueOrDefault find a parameter by identifier and
 * convert its value to the requested type. Edits to the name, summary, enabled flag, parameter
 * list, any hooked parameter or the credential are forwarded through OnPropertyChanged, so a
 * listener on the setting sees changes made deeper in the object graph.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using Obratia.Soa.Constants;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Configuration setting that describes a feature of a Obratia Vantage system.
    /// </summary>
    [Serializable]
    [XmlRoot("Setting", Namespace = "urn:obratia.net:soa:core")]
    public class Setting : Unique
    {
        #region Class methods

        /// <summary>
        /// Create a setting for remote filesystem authorization
        /// </summary>
        /// <returns>Remote filesystem authorization setting</returns>
        public static Setting CreateRemoteShareAuthorizationSetting()
        {
            // The constructor has already created and hooked an empty Parameters collection, so
            // the Add calls below need no null check.
            Setting setting = new Setting();
            Parameter userParam = null;
            Parameter passwordParam = null;
            Parameter shareNameParam = null;

            // The user name and password both start as empty strings rather than null, so a
            // freshly created setting already holds string values.
            userParam = new Parameter(DomainSettingIdentifiers.DomainRemoteShareAuthenticationUsernameParameter, typeof(string), false);
            userParam.Name = "Username";
            userParam.Value = string.Empty;
            userParam.Description = "The username of an account that has credentials to access a remote filesystem. " +
                "Username should be in the form of either DOMAIN\\username, or simply the username, depending upon whether this service is running in a Windows Workgroup or in a Windows Domain.";

            passwordParam = new Parameter(DomainSettingIdentifiers.DomainRemoteShareAuthenticationPasswordParameter, typeof(string), false);
            passwordParam.Name = "Password";
            passwordParam.Value = string.Empty;
            // IsPassword is set on the password parameter only; the user name and share path stay
            // plain.
            passwordParam.IsPassword = true;
            passwordParam.Description = "The password of the account utilized to provide authentication with the remote filesystem.";

            // The share path is typed as Uri but is given no initial Value, unlike the two string
            // parameters above it.
            shareNameParam = new Parameter(DomainSettingIdentifiers.DomainRemoteShareAuthenticationPath, typeof(Uri), false);
            shareNameParam.Name = "Remote filesystem location";
            shareNameParam.Description = "The UNC path that the credentials are being supplied for.";

            // The setting starts disabled and may be deleted; parameters end up in the order user
            // name, password, share path.
            setting.Enabled = false;
            setting.Name = "Remote Filesystem Authentication";
            setting.Summary = "Specify the required credentials to access a remote filesystem location.";
            setting.SettingType = DomainSettingIdentifiers.DomainRemoteShareAuthentication;
            setting.Disposable = true;

            setting.Parameters.Add(userParam);
            setting.Parameters.Add(passwordParam);
            setting.Parameters.Add(shareNameParam);

            return setting;
        }

        /// <summary>
        /// Create a setting for configuring network drive mapping
        /// </summary>
        /// <returns>Network drive mapping setting</returns>
        public static Setting CreateNetworkMappedDriveSetting()
        {
            Setting setting = new Setting();
            Parameter mappedDriveLetter = null;
            Parameter driveLetterUncPath = null;

            // The drive parameter holds the chosen letter as a string such as "C:", not as a char.
            mappedDriveLetter = new Parameter(DomainSettingIdentifiers.NetworkDriveMappingDriveLetterParameter, typeof(string), false);
            mappedDriveLetter.Name = "Drive";
            mappedDriveLetter.Value = string.Empty;
            mappedDriveLetter.Description = "The drive letter to map the UNC path to.";

            "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToList().ForEach(letter => mappedDriveLetter.AddOptionalValue(string.Concat(letter.ToString(), ":")));
            // The line above walks the 26 letters of the string in order and adds each one joined
            // to a colon, so 'A' becomes "A:" and the last option is "Z:". IsExclusive is set only
            // once that option list is complete.
            mappedDriveLetter.IsExclusive = true;

            // The UNC path is typed as Uri and has no initial Value.
            driveLetterUncPath = new Parameter(DomainSettingIdentifiers.NetworkDriveMappingPathParameter, typeof(Uri), false);
            driveLetterUncPath.Name = "UNC Path";
            driveLetterUncPath.Description = "The UNC path that is mapped to the specified drive letter.";

            setting.Enabled = false;
            setting.Name = "Network Drive Mapping";
            setting.Summary = "Specify the mapping of a UNC path to a drive letter.";
            setting.SettingType = DomainSettingIdentifiers.NetworkDriveMapping;
            setting.Disposable = true;

            setting.Parameters.Add(mappedDriveLetter);
            setting.Parameters.Add(driveLetterUncPath);

            return setting;
        }

        /// <summary>
        /// Create setting for cloud billing
        /// </summary>
        /// <returns>A cloud billing setting.</returns>
        public static Setting CreateBillingSetting()
        {
            // The Identifier is pinned to a fixed constant here, so every call returns a setting
            // with the same Identifier. The factories that use a plain new Setting() leave
            // Identifier at whatever Unique gives it.
            Setting setting = new Setting { Identifier = DomainSettingIdentifiers.CloudBillingSettingId };
            Parameter nameResult = null;
            Parameter nameKey = null;
            Parameter nameSecret = null;
            Parameter nameEnabled = null;

            // The enable flag is typed bool and starts as false. It is added first, ahead of the
            // three account parameters.
            nameEnabled = new Parameter(DomainSettingIdentifiers.CloudEnabledParameter, typeof(bool), false);
            nameEnabled.Name = "Enable Cloud Billing";
            nameEnabled.Description = "Specify whether cloud reporting and billing has been enabled.";
            nameEnabled.Value = false;

            // The name, access key and secret key reuse the same parameter identifiers as
            // CreateCloudSetting, so a lookup by those Guids works on settings from either
            // factory.
            nameResult = new Parameter(DomainSettingIdentifiers.CloudNameParameter, typeof(string), false);
            nameResult.Name = "Name";
            nameResult.Value = string.Empty;
            nameResult.Description = "The name of the Obratia Cloud account";

            nameKey = new Parameter(DomainSettingIdentifiers.CloudAccessKeyParameter, typeof(string), false);
            nameKey.Name = "AccessKey";
            nameKey.Value = string.Empty;
            nameKey.Description = "The Obratia Cloud account API access key";

            nameSecret = new Parameter(DomainSettingIdentifiers.CloudSecretAccessKeyParameter, typeof(string), false);
            nameSecret.Name = "SecretAccessKey";
            nameSecret.Value = string.Empty;
            nameSecret.IsPassword = true;
            nameSecret.Description = "The Obratia Cloud account API secret access key";

            setting.Enabled = false;
            setting.Name = "Cloud Billing Account Information";
            setting.Summary = "Specify the required settings to access a Obratia Billing account";
            setting.SettingType = DomainSettingIdentifiers.CloudBillingSettingType;
            // Disposable is false here, while the cloud account setting below is disposable.
            setting.Disposable = false;

            setting.Parameters.Add(nameEnabled);
            setting.Parameters.Add(nameResult);
            setting.Parameters.Add(nameKey);
            setting.Parameters.Add(nameSecret);

            return setting;
        }

        /// <summary>
        /// Create setting for a cloud account
        /// </summary>
        /// <returns>A cloud account setting.</returns>
        public static Setting CreateCloudSetting()
        {
            // This builds the same three account parameters as CreateBillingSetting, without the
            // enable flag and without a fixed Identifier.
            Setting setting = new Setting();
            Parameter nameResult = null;
            Parameter nameKey = null;
            Parameter nameSecret = null;

            nameResult = new Parameter(DomainSettingIdentifiers.CloudNameParameter, typeof(string), false);
            nameResult.Name = "Name";
            nameResult.Value = string.Empty;
            nameResult.Description = "The name of the Obratia Cloud account";

            nameKey = new Parameter(DomainSettingIdentifiers.CloudAccessKeyParameter, typeof(string), false);
            nameKey.Name = "AccessKey";
            nameKey.Value = string.Empty;
            nameKey.Description = "The Obratia Cloud account API access key";

            nameSecret = new Parameter(DomainSettingIdentifiers.CloudSecretAccessKeyParameter, typeof(string), false);
            nameSecret.Name = "SecretAccessKey";
            nameSecret.Value = string.Empty;
            nameSecret.IsPassword = true;
            nameSecret.Description = "The Obratia Cloud account API secret access key";

            setting.Enabled = false;
            setting.Name = "Cloud Setting";
            setting.Summary = "Specify the required settings to access a Obratia Cloud account";
            setting.SettingType = DomainSettingIdentifiers.CloudSetting;
            setting.Disposable = true;

            setting.Parameters.Add(nameResult);
            setting.Parameters.Add(nameKey);
            setting.Parameters.Add(nameSecret);

            return setting;
        }

        /// <summary>
        /// Create setting for Signiant MediaXpress
        /// </summary>
        /// <returns>A Signiant MediaXpress setting.</returns>
        public static Setting CreateSigniantSetting()
        {
            // Name, agent and certificate are built here but added only after
            // UpdateSigniantSetting has appended user name and password.
            Setting setting = new Setting();
            Parameter nameResult = null;
            Parameter nameAgent = null;
            Parameter nameCert = null;

            nameResult = new Parameter(DomainSettingIdentifiers.SigniantMxAgentNameParameter, typeof(string), false);
            nameResult.Name = "Name";
            nameResult.Value = string.Empty;
            nameResult.Description = "The Signiant agent name";

            nameAgent = new Parameter(DomainSettingIdentifiers.SigniantMxAgentParameter, typeof(string), false);
            nameAgent.Name = "Agent";
            nameAgent.Value = string.Empty;
            nameAgent.Description = "The Signiant agent server address";

            nameCert = new Parameter(DomainSettingIdentifiers.SigniantMxCertParameter, typeof(string), false);
            nameCert.Name = "Certificate";
            nameCert.Value = string.Empty;
            nameCert.Description = "The certificate used when accessing the specified Signiant agent";

            setting.Enabled = false;
            setting.Name = "Signiant Setting";
            setting.Summary = "Specify the required settings to access a Signiant system";
            setting.SettingType = DomainSettingIdentifiers.SigniantSetting;

            // UpdateSigniantSetting appends to the same instance and returns it, so updated and
            // setting are one object. The final parameter order is Username, Password, Name,
            // Agent, Certificate.
            var updated = UpdateSigniantSetting(setting);
            updated.Disposable = true;

            updated.Parameters.Add(nameResult);
            updated.Parameters.Add(nameAgent);
            updated.Parameters.Add(nameCert);

            return updated;
        }

        /// <summary>
        /// Update setting for Signiant MediaXpress
        /// </summary>
        /// <param name="setting"></param>
        /// <returns>A Signiant MediaXpress setting.</returns>
        public static Setting UpdateSigniantSetting(Setting setting)
        {
            // The setting passed in must be non-null and have a non-null Parameters collection,
            // because both are dereferenced. Nothing checks for parameters that are already
            // present.
            Parameter nameUser = null;
            Parameter namePass = null;

            nameUser = new Parameter(DomainSettingIdentifiers.SigniantMxUsernameParameter, typeof(string), false);
            nameUser.Name = "Username";
            nameUser.Value = string.Empty;
            nameUser.Description = "The username of an account used when accessing the specified Signiant agent.";

            namePass = new Parameter(DomainSettingIdentifiers.SigniantMxPasswordParameter, typeof(string), false);
            namePass.Name = "Password";
            namePass.Value = string.Empty;
            namePass.IsPassword = true;
            namePass.Description = "The password used when accessing the specified Signiant agent.";

            // Calling this twice on one setting adds a second user name and password with the same
            // identifiers. GetParameterValue would then read the first one, because it uses
            // FirstOrDefault.
            setting.Parameters.Add(nameUser);
            setting.Parameters.Add(namePass);

            return setting;
        }

        /// <summary>
        /// Create the setting for controlling use of billing reporting.
        /// </summary>
        /// <param name="defaultValue">Value of billing service enable control.</param>
        /// <returns>Setting containing one parameter that controls of the services supports billing system integration mechanisms.</returns>
        public static Setting CreateBillingReportingSetting(bool defaultValue)
        {
            // Identifier and SettingType are both set to the same constant, so this setting has a
            // fixed identity.
            Setting setting = new Setting { Identifier = DomainSettingIdentifiers.BillingServiceEnabledSettingIdentifier };
            Parameter param = null;

            param = new Parameter(DomainSettingIdentifiers.AllowBillingReconciliationParameterIdentifier, typeof(bool), false);
            param.Name = "Allow Billing Reconciliation";
            // The caller's defaultValue becomes the parameter's initial Value. It is boxed as a
            // bool, because the parameter is typed bool.
            param.Value = defaultValue;
            param.Description = "Indicates that this service is able to and may be utilized to reconciliation billing information with Obratia Cloud.";

            // This is the only factory here that returns a setting already enabled.
            setting.Enabled = true;
            setting.Name = "Billing Reconciliation";
            setting.Summary = "Indicates that this service may be utilized for reconciliation with the Obratia Cloud billing system.";
            setting.SettingType = DomainSettingIdentifiers.BillingServiceEnabledSettingIdentifier;
            setting.Disposable = false;

            setting.Parameters.Add(param);

            return setting;
        }

        /// <summary>
        /// Create the setting for controlling used of service pause.
        /// </summary>
        /// <param name="min">Minimum value for pause session limit.</param>
        /// <param name="defaultVal">Default value for pause session limit.</param>
        /// <param name="max">Maximum value for pause session limit.</param>
        /// <returns>Setting containing parameters controlling pause enablement for a service and the total number of actions which may be paused within that service at any one time.</returns>
        public static Setting CreatePauseSessionLimitSetting(int min, int defaultVal, int max)
        {
            // As in the billing reporting factory, Identifier and SettingType share one constant.
            Setting setting = new Setting { Identifier = DomainSettingIdentifiers.PauseSessionLimitSettingIdentifier };
            Parameter param = null;

            param = new Parameter(DomainSettingIdentifiers.AllowPauseToOccurSettingParameterIdentifier, typeof(bool), false);
            param.Name = "Allow Paused Actions";
            // The allow-pause flag starts true even though the setting itself is created disabled
            // further down.
            param.Value = true;
            param.Description = "Allow actions within this service to pause.  If this setting is turned off, actions in this service will not pause.";

            Parameter param2 = null;

            param2 = new Parameter(DomainSettingIdentifiers.PauseSessionLimitSettingParameterIdentifier, typeof(int), false);
            param2.Name = "Pause Session Limit";
            // defaultVal is stored both as the current Value and as DefaultValue, and no ordering
            // of min, defaultVal and max is checked here. For example, arguments (1, 10, 50) give
            // Value 10, MinimumValue 1, DefaultValue 10 and MaximumValue 50.
            param2.Value = defaultVal;
            param2.Description = "The total number of sessions, for any action, which may be paused for this service.";
            param2.MinimumValue = min;
            param2.DefaultValue = defaultVal;
            param2.MaximumValue = max;

            setting.Enabled = false;
            setting.Name = "Pause Limit";
            setting.Summary = "Specifies the maximum number of sessions which may be paused for this service.";
            setting.SettingType = DomainSettingIdentifiers.PauseSessionLimitSettingIdentifier;
            setting.Disposable = false;

            setting.Parameters.Add(param);
            setting.Parameters.Add(param2);

            return setting;
        }

        /// <summary>
        /// Create a new settings default for all Vantage processes named ComponentPac configuration, with a default ComponentPac storage location.
        /// </summary>
        /// <returns>Setting containing the default ComponentPac configuration</returns>
        public static Setting CreateComponentPacSetting()
        {
            // The nested Parameters = { ... } form is a collection initializer. It calls Add on
            // the collection the constructor created, rather than the Parameters setter, so the
            // parameter still raises CollectionChanged and is hooked for change forwarding.
            // Enabled and Disposable are not set and keep their field default of false.
            return new Setting
            {
                Name = "ComponentPac configuration",
                Summary = "Configuration options for managing ComponentPacs",
                SettingType = DomainSettingIdentifiers.ComponentPackageManagement,
                Parameters =
                {
                    new Parameter
                    {
                        // The parameter comes from the parameterless Parameter constructor and is
                        // given no Value. Only its name, description, identifier and Uri value
                        // type are set.
                        Name = "ComponentPac storage location",
                        Description = "Specify a central location for storing ComponentPacs. Services will retrieve ComponentPacs from this location. If this setting is not configured, the local install package cache will be used.",
                        Identifier = DomainSettingIdentifiers.ComponentPackageManagementDepotLocation,
                        ValueType = typeof(Uri)
                    }
                }
            };
        }

        /// <summary>
        /// Create the setting for controlling concurrent activity upload.
        /// </summary>
        /// <param name="min">Minimum value for concurrent upload limit.</param>
        /// <param name="defaultVal">Default value for concurrent upload limit.</param>
        /// <param name="max">Maximum value for concurrent upload limit.</param>
        /// <returns>Setting containing parameter controlling the maximum number of concurrent file uploads within a service.</returns>
        public static Setting CreateConcurrentUploadLimitSetting(int min, int defaultVal, int max)
        {
            // Like the pause factory, but with only the limit parameter and no allow flag.
            // Identifier and SettingType share one constant.
            Setting setting = new Setting { Identifier = DomainSettingIdentifiers.ConcurrentUploadLimitSettingIdentifier };
            Parameter param2 = null;

            param2 = new Parameter(DomainSettingIdentifiers.ConcurrentUploadLimitSettingParameterIdentifier, typeof(int), false);
            param2.Name = "Concurrent Upload Limit";
            // Value and DefaultValue both take defaultVal, and min and max are stored without any
            // range check here.
            param2.Value = defaultVal;
            param2.Description = "The total number of concurrent file uploads for this service.";
            param2.MinimumValue = min;
            param2.DefaultValue = defaultVal;
            param2.MaximumValue = max;

            setting.Enabled = false;

            setting.Name = "Upload Limit";
            setting.Summary = "Specifies the maximum number of concurrent file uploads for this service.";
            setting.SettingType = DomainSettingIdentifiers.ConcurrentUploadLimitSettingIdentifier;
            setting.Disposable = false;

            setting.Parameters.Add(param2);

            return setting;
        }

        /// <summary>
        /// Create a new setting for controlling automatic workflow backups
        /// </summary>
        /// <returns>Workflow backup location setting</returns>
        public static Setting CreateWorkflowBackupSetting()
        {
            // This follows the same pattern as CreateComponentPacSetting. There is one Uri-typed
            // location parameter with no Value, and the Enabled and Disposable flags keep their
            // false defaults.
            return new Setting
            {
                Name = "Workflow backup settings",
                Summary = "Configuration options for automatic workflow backups",
                SettingType = DomainSettingIdentifiers.WorkflowBackup,
                Parameters =
                {
                    new Parameter
                    {
                        Name = "Workflow backup location",
                        Description = "Specify a location for workflow backups. This allows for providing a UNC share where workflow backups will be saved to when actions are upgraded. " +
                        "If it is necessary to reverse an upgrade, the old workflow can be re-imported from this backup location. If no backup location is specified, then workflow backups will be created on the local drive " + 
                        "where the Workflow Designer is being run under a \"VantageWorkflowBackup\" directory.",
                        Identifier = DomainSettingIdentifiers.WorkflowBackupLocation,
                        ValueType = typeof(Uri)
                    }
                }
            };
        }

        /// <summary>
        /// Create a new setting for configuring the Interplay connection for the InterplaySync service.
        /// </summary>
        /// <returns>A new setting for configuring the Interplay connection for the InterplaySync service.</returns>
        public static Setting CreateInterplaySetting()
        {
            // The object initializer sets Disposable to true and leaves Enabled at its default of
            // false.
            Setting setting = new Setting
            {
                Name = "Avid Interplay Connection Setting",
                Summary = "Connection settings for communicating with Avid Interplay",
                SettingType = DomainSettingIdentifiers.InterplaySetting,
                Disposable = true
            };

            // The six parameters are passed in the order shown. The port parameter starts at 80
            // and is bounded from 1 to 65535, the range of TCP port numbers.
            setting.Parameters.AddRange(
                new Parameter(DomainSettingIdentifiers.InterplayNameParameterId, typeof(string)) { Name = "Name", Description = "Name used to refer to these connection settings" },
                new Parameter(DomainSettingIdentifiers.InterplayServerParameter, typeof(string)) { Name = "Interplay Web Services Host", Description = "Interplay Web Services server host name or IP address" },
                new Parameter(DomainSettingIdentifiers.InterplayPortParameter, typeof(int)) { Name = "Interplay Web Services Port", Description = "Interplay Web Services port number", Value = 80, MinimumValue = 1, MaximumValue = 65535 },
                new Parameter(DomainSettingIdentifiers.InterplayWorkgroupParameter, typeof(string)) { Name = "Interplay Workgroup", Description = "Case-sensitive workgroup associated with this Interplay instance" },
                new Parameter(DomainSettingIdentifiers.InterplayUsernameParameter, typeof(string)) { Name = "Interplay Username", Description = "Interplay username" },
                new Parameter(DomainSettingIdentifiers.InterplayPasswordParameter, typeof(string)) { Name = "Interplay Password", Description = "Interplay user password", IsPassword = true }
            );

            return setting;
        }

        /// <summary>
        /// Create a new setting to hold an HTTP link which will be displayed on the Vantage Default Domain Dashboard.
        /// </summary>
        /// <returns>Setting for an HTTP link</returns>
        public static Setting CreateDashboardLinksSetting()
        {
            // Both parameters start with an empty string Value, and the setting is created
            // disabled and deletable.
            Setting setting = new Setting();
            Parameter nameParameter = null;
            Parameter linkParameter = null;

            nameParameter = new Parameter(DomainSettingIdentifiers.DashboardLinkNameParameter, typeof(string), false);
            nameParameter.Name = "Link Name";
            nameParameter.Value = string.Empty;
            nameParameter.Description = "The friendly name of the HTTP link.";

            linkParameter = new Parameter(DomainSettingIdentifiers.DashboardLinkAddressParameter, typeof(Uri), false);
            linkParameter.Name = "HTTP Address";
            linkParameter.Value = string.Empty;
            linkParameter.Description = "The full URL that is the target of the link.";
            // Editor picks the FolderBrowserNoButton editor kind for the address parameter.
            linkParameter.Editor = EditorType.FolderBrowserNoButton;

            setting.Enabled = false;
            setting.Name = "HTTP Dashboard Links";
            setting.Summary = "Specify a friendly name and HTTP link for a website which will be displayed on the Vantage Web Dashboard.";
            setting.SettingType = DomainSettingIdentifiers.DashboardLinkSetting;
            setting.Disposable = true;

            setting.Parameters.Add(nameParameter);
            setting.Parameters.Add(linkParameter);

            return setting;
        }

        /// <summary>
        /// Builds a disposable, initially disabled setting holding a name, a description and a
        /// Guid-typed endpoint type parameter, using the same AddRange pattern as
        /// CreateInterplaySetting.
        /// </summary>
        public static Setting CreateSocialEndpointCredentialSetting()
        {
            Setting setting = new Setting
            {
                Name = "Social Media Endpoint Credential Setting",
                Summary = "Connection settings for communicating with Social Media Enpoints (Facebook, YouTube, etc.)",
                SettingType = DomainSettingIdentifiers.SocialEndpointCredentialSetting,
                Disposable = true
            };

            // The endpoint type parameter is typed Guid and is given a Guid value; the other two
            // are strings with no Value.
            setting.Parameters.AddRange(
                new Parameter(DomainSettingIdentifiers.SocialEndpointCredentialNameParameterId, typeof(string)) { Name = "Name", Description = "Name used to refer to these connection settings" },
                new Parameter(DomainSettingIdentifiers.SocialEndpointCredentialDescriptionParameterId, typeof(string)) { Name = "Description", Description = "Description for these connection settings" },
                new Parameter(DomainSettingIdentifiers.SocialEndpointCredentialEndpointTypeParameterId, typeof(Guid)) { Name = "Endpoint Type", Description = "The endpoint type of these connection settings (Facebook, YouTube, etc.)", Value = Guid.Empty }
            );

            return setting;
        }

        #endregion

        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Setting()
        {
            // The collection is assigned through the property rather than the field, so the setter
            // attaches ParametersCollectionChanged. Without that, parameters added by the
            // factories would not forward their changes.
            Parameters = new ObservableCollection<Parameter>();
        }

        #endregion

        #region Instance methods

        /// <summary>
        /// Retrieves the value of the parameter that contains a settings-specific setting value.
        /// </summary>
        /// <exception cref="KeyNotFoundException">Thrown when the parameter was not found on the setting.</exception>
        /// <exception cref="Exception">Thrown when the parameter's value is not the expected type.</exception>
        /// <typeparam name="T">Expected value type of the parameter.</typeparam>
        /// <param name="paramId">The identifier of the parameter that contains the settings-specific setting.</param>
        /// <param name="paramName">The friendly name to use when generating exception messages.</param>
        /// <returns>The value of the desired parameter.</returns>
        public T GetParameterValue<T>(Guid paramId, string paramName = null)
        {
            // The search is a linear pass that returns the first match, so on duplicate
            // identifiers the earliest added parameter wins.
            Parameter parameter = Parameters.FirstOrDefault(p => p.Identifier == paramId);

            if (parameter == null)
            {
                // A missing parameter has no Name to report, so the message falls back to the
                // caller's friendly name or else the Guid text.
                paramName = paramName ?? paramId.ToString();
                throw new KeyNotFoundException(String.Format("Parameter: {0} is not defined", paramName));
            }

            try
            {
                // For enum targets, a direct unboxing cast is tried first. If the stored value is
                // some other type, such as a string, the cast throws and GetValueAsEnum is asked
                // to convert it instead.
                if (typeof(T).IsEnum)
                {
                    try
                    {
                        return (T)parameter.Value;
                    }
                    catch (Exception )
                    {
                        return parameter.GetValueAsEnum<T>();
                    }
                }

                // Non-enum targets go straight to GetValueAs. Only
                // UnsupportedValueConversionException is turned into the wrapped exception below;
                // any other exception propagates unchanged.
                return parameter.GetValueAs<T>();
            }
            catch (UnsupportedValueConversionException ex)
            {
                // The name used in the message is taken from the caller's argument first, then the
                // parameter's Name, then the identifier's Guid text.
                paramName = paramName ?? parameter.Name ?? paramId.ToString();
                throw new Exception(String.Format("Parameter: {0} (type {1}) is not the expected type: {2}", paramName, parameter.Value.GetType(), typeof(T)), ex);
            }
        }

        /// <summary>
        /// Retrieves the value of the parameter that contains a settings-specific setting value or a default
        /// value if that parameter could not be found or was not the expected type.
        /// </summary>
        /// <typeparam name="T">Expected value type of the parameter.</typeparam>
        /// <param name="paramId">The identifier of the parameter that contains the settings-specific setting.</param>
        /// <param name="defaultValue">Value to return when the parameter was not found or was not the expected type.</param>
        /// <returns>The value of the desired parameter.</returns>
        public T GetParameterValueOrDefault<T>(Guid paramId, T defaultValue)
        {
            // paramName is not passed on, so any message built inside uses the parameter's Name or
            // its Guid. Those messages are discarded anyway.
            try
            {
                return GetParameterValue<T>(paramId);
            }
            catch (Exception)
            {
                // Every exception is caught, including KeyNotFoundException and the wrapped
                // conversion failure. For example, asking a setting from
                // CreateBillingReportingSetting for the pause-limit parameter identifier returns
                // defaultValue.
                return defaultValue;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Name of the setting.
        /// </summary>
        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get { return name; }
            set
            {
                // The comparison is ordinal and case-sensitive, so "Name" versus "name" counts as
                // a change and raises the event. Assigning null over null compares equal and
                // raises nothing.
                if (String.Compare(name, value, StringComparison.Ordinal) == 0) return;
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Description of the setting.
        /// </summary>
        [XmlAttribute("summary", Namespace = "urn:obratia.net:soa:core")]
        public string Summary
        {
            get { return summary; }
            set
            {
                // Same ordinal rule as Name: only a real change to the text raises "Summary".
                if (String.Compare(summary, value, StringComparison.Ordinal) == 0) return;
                summary = value;
                OnPropertyChanged("Summary");
            }
        }

        /// <summary>
        /// Indicates whether the setting is enabled.
        /// </summary>
        [XmlAttribute("enabled", Namespace = "urn:obratia.net:soa:core")]
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                // The event fires only when the flag actually flips, so setting false on a new
                // setting stays silent.
                if (enabled == value) return;
                enabled = value;
                OnPropertyChanged("Enabled");
            }
        }

        /// <summary>
        /// Indicates whether the setting may be deleted.
        /// </summary>
        [XmlAttribute("disposable", Namespace = "urn:obratia.net:soa:core")]
        public bool Disposable
        {
            // Disposable is backed by mayBeDeleted, and unlike Name, Summary and Enabled it raises
            // no change notification.
            get { return mayBeDeleted; }
            set { mayBeDeleted = value; }
        }

        /// <summary>
        /// Type of setting.
        /// </summary>
        [XmlAttribute("type", Namespace = "urn:obratia.net:soa:core")]
        public Guid SettingType
        {
            // SettingType also raises no change notification; the factories use it to mark which
            // feature a setting configures.
            get { return settingType; }
            set { settingType = value; }
        }

        /// <summary>
        /// The default is Guid.Empty until a factory or the serializer assigns a type.
        /// </summary>
        private Guid settingType = Guid.Empty;

        /// <summary>
        /// Parameters defining the setting.
        /// </summary>
        [XmlElement("Parameter", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Parameter> Parameters
        {
            get { return parameters; }
            set
            {
                // Assigning the same instance again is ignored, so the handler is not attached
                // twice to one collection.
                if (ReferenceEquals(parameters, value)) return;
                parameters = value;
                OnPropertyChanged("Parameters");
                // The change is announced before the null check, so assigning null still raises
                // "Parameters", but no handler is attached.
                if (parameters == null) return;
                parameters.CollectionChanged += new NotifyCollectionChangedEventHandler(ParametersCollectionChanged);
            }
        }

        private void ParametersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Parameters");
            // Every kind of collection change raises "Parameters". Each newly added item is cast
            // to Parameter and hooked, so later edits to that parameter also surface on the
            // setting.
            if (e.NewItems != null) foreach (object newItem in e.NewItems) ((Parameter)newItem).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ParameterPropertyChanged);
        }

        private void ParameterPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on a hooked parameter is reported as a change to "Parameters",
            // without passing on which property changed.
            OnPropertyChanged("Parameters");
        }

        /// <summary>
        /// A Credential that may be used in conjunction with any Parameter properties.
        /// The primary use of this property is to contain password-based credentials.
        /// </summary>
        [XmlElement("Credential", Namespace = "urn:obratia.net:soa:core")]
        public Credential Credential
        {
            get { return credentials; }
            set
            {
                // Same pattern as Parameters: re-assigning the same instance does nothing, and
                // null is announced but not hooked.
                if (ReferenceEquals(credentials, value)) return;
                credentials = value;
                OnPropertyChanged("Credential");
                if (credentials == null) return;
                // The lambda forwards any credential property change as a change to "Credential"
                // on the setting.
                credentials.PropertyChanged += (s, e) => OnPropertyChanged("Credential");
            }
        }

        #endregion

        #region Instance fields

        /// <summary>
        /// These defaults apply to settings built with the parameterless constructor. A new setting
        /// is disabled, not deletable, and has no name, summary or credential until assigned.
        /// </summary>
        string name = null;
        string summary = null;
        bool enabled = false;
        bool mayBeDeleted = false;
        /// <summary>
        /// Starts null here, but the constructor replaces it at once through the Parameters setter.
        /// </summary>
        ObservableCollection<Parameter> parameters = null;
        Credential credentials = null;

        #endregion
    }
}
