/*
 * Declares fixed Guid identifiers for domain settings and for the parameters that go with them.
 * Each setting's id is usually followed by the ids of its parameters. Where a setting has only one
 * value, the parameter field is initialized from the setting field, so both hold the same Guid.
 * Every value is parsed from a string literal when the type is initialized. The class has no
 * methods and no state beyond these static fields.
 */
using System;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Sealed, with only static fields and the implicit public constructor, so an instance of this
    /// class carries nothing; read the identifiers through the type name.
    /// </summary>
    public sealed class DomainSettingIdentifiers
    {
        /// <summary>
        /// Each literal is parsed by the Guid(string) constructor during type initialization. A
        /// malformed literal would throw there and surface as a TypeInitializationException on
        /// first use of any field. The grid size id has two separate parameter ids below it rather
        /// than an alias.
        /// </summary>
        public static Guid WorkflowDesignerGridSize = new Guid("00D237C6-4F9E-40BB-8493-CE1A0388BC30");
        public static Guid WorkflowDesignerGridWidthParameter = new Guid("86FEB932-F2C7-429C-9DC1-C7C967EEEC6E");
        public static Guid WorkflowDesignerGridHeightParameter = new Guid("0DBBD938-D4C9-4D0A-825C-43DBBE0C42C1");
        /// <summary>
        /// The braced form parses to the same value as the bare form, so the braces have no effect
        /// on comparisons.
        /// </summary>
        public static Guid PauseSessionLimitSettingIdentifier = new Guid("{3FE7A9EE-977E-4F6E-9232-9CB797151C68}");
        /// <summary>
        /// Static initializers run in textual order, so this copies the value already stored in the
        /// field above. If it were moved above its source, it would read Guid.Empty. Because Guid
        /// is a value type, reassigning the source later would not change this field.
        /// </summary>
        public static Guid PauseSessionLimitSettingParameterIdentifier = PauseSessionLimitSettingIdentifier;
        /// <summary>
        /// Gets its own literal, so it is not equal to the pause setting id even though it is
        /// declared beside it.
        /// </summary>
        public static Guid AllowPauseToOccurSettingParameterIdentifier = new Guid("{E94A1C1A-4309-4EC5-9A6A-47FF7C3AE19A}");
        public static Guid EnableCostBasedLoadBalancing = new Guid("7D4B1AFF-02E8-46D2-8D07-2054102E0292");
        public static Guid EnableCostBasedLoadBalancingParameter = EnableCostBasedLoadBalancing;
        public static Guid TaskSchedulingMode = new Guid("03A864E8-2544-4BF7-8D82-92C8B9A30ADF");
        public static Guid TaskSchedulingModeParameter = TaskSchedulingMode;
        public static Guid BillingServiceEnabledSettingIdentifier = new Guid("96A3B9D3-A73B-4145-911C-4CEF8FBCE63E");
        public static Guid AllowBillingReconciliationParameterIdentifier = new Guid("7A28584B-DD1A-47BF-A2C8-3F109B2397E2");
        /// <summary>
        /// Braced literal plus an alias on the next line, the same pattern as the pause limit pair.
        /// </summary>
        public static Guid ConcurrentUploadLimitSettingIdentifier = new Guid("{419C30C7-F5C7-49A3-B890-CF2CDECB787D}");
        public static Guid ConcurrentUploadLimitSettingParameterIdentifier = ConcurrentUploadLimitSettingIdentifier;
        /// <summary>
        /// Both ids here have distinct literals and neither is an alias, unlike the single-value
        /// settings around them.
        /// </summary>
        public static Guid CloudBillingSettingId = new Guid("9A23D252-8FBA-4D9B-966D-86922D994B9A");
        public static Guid CloudBillingSettingType = new Guid("C29FD2A2-7483-4E78-8B21-A7D5918746A5");
        public static Guid EnableVantageCloudBurst = new Guid("9826CD2B-8B86-425B-8304-A20F07763FD5");
        public static Guid EnableVantageCloudBurstParameter = EnableVantageCloudBurst;
        public static Guid EnableOpenWorkflows = new Guid("F833624E-B904-4A0E-8181-598790E40872");
        public static Guid EnableOpenWorkflowsParameter = EnableOpenWorkflows;
        public static Guid UtilizeEstimatedActionProgressSettingIdentifier = new Guid("3C688BC8-4BCE-4703-A2F0-8924E265BF9E");
        public static Guid UtilizeEstimatedActionProgressSettingParameter = UtilizeEstimatedActionProgressSettingIdentifier;
        public static Guid EnableUserAdministration = new Guid("DDB05F3D-BFD7-4653-94DE-B8CDB6F9B228");
        public static Guid EnableUserAdministrationParameter = EnableUserAdministration;
        public static Guid EnableUseActiveDirectory = new Guid("AF56BD60-492F-4C6A-B208-B8D039F19C14");
        public static Guid EnableUseActiveDirectoryParameter = EnableUseActiveDirectory;
        public static Guid EnableLightspeedFallback = new Guid("82AA33E1-3B9D-4B0A-AE73-F1B77E781768");
        public static Guid EnableLightspeedFallbackParameter = EnableLightspeedFallback;
        public static Guid EnableUseOfFullyQualifiedDomainName = new Guid("85930428-C4D1-4A4B-816C-2379CF2E4EE2");
        public static Guid EnableUseOfFullyQualifiedDomainNameParameter = EnableUseOfFullyQualifiedDomainName;
        public static Guid ExpireFailedJobs = new Guid("9BA31C55-EBC1-4885-9442-75D3C7C15A45");
        public static Guid ExpireFailedJobsParameter = ExpireFailedJobs;
        public static Guid GranularJobProgress = new Guid("87BEF2B4-9F03-4994-B221-3EFF2C5A18E0");
        public static Guid GranularJobProgressParameter = GranularJobProgress;
        public static Guid JobExpirationWindow = new Guid("BD87E46B-60D4-4BDC-9452-81ED38007419");
        public static Guid JobExpirationWindowParameter = JobExpirationWindow;
        /// <summary>
        /// A separate setting from JobExpirationWindow with a different Guid, so a match on one
        /// never matches the other; each has its own alias.
        /// </summary>
        public static Guid JobExpirationWindowMinutes = new Guid("22265076-16CF-463E-8C0F-EDE64BB467F3");
        public static Guid JobExpirationWindowMinutesParameter = JobExpirationWindowMinutes;
        public static Guid IncludeCompletedJobsInDomainJobStatus = new Guid("1CDCD5C1-70B2-4369-B80D-49AC47B75455");
        public static Guid IncludeCompletedJobsInDomainJobStatusParameter = IncludeCompletedJobsInDomainJobStatus;
        public static Guid ServiceReportRetentionTimeSetting = new Guid("E18CBE6B-7C33-4B43-B8CC-ABD37AA84D34");
        public static Guid ServiceReportRetentionTimeSettingParameter = ServiceReportRetentionTimeSetting;
        /// <summary>
        /// Hex parsing ignores case, so "4a02" and "4A02" give the same value. Guid equality
        /// compares values, not the text of these literals.
        /// </summary>
        public static Guid DomainAdminEmailAddress = new Guid("E98D9B7C-625D-4a02-AF7E-588FEAAA8C86");
        public static Guid DomainAdminEmailAddressParameter = DomainAdminEmailAddress;
        public static Guid DomainEmailServer = new Guid("FFFD58D0-5EAA-46c0-9663-DD29127C5DAB");
        /// <summary>
        /// The hostname, port and SSL parameter ids each differ from the email server id and from
        /// one another, so this setting has no alias parameter.
        /// </summary>
        public static Guid DomainEmailServerHostnameParameter = new Guid("f5588a12-4282-4c36-a3b5-bac6201060ca");
        public static Guid DomainEmailServerPortParameter = new Guid("dd5ed380-b0fb-44bd-ad9a-5bb9d606ed1c");
        public static Guid DomainEmailServerSSLParameter = new Guid("3DE7EF40-1DD2-43de-8B6E-D70CE01DD273");
        public static Guid DomainEmailAuthentication = new Guid("FEA9F225-8571-4ac5-8367-8C2CB1FF8A16");
        /// <summary>
        /// This literal and the one on the next line are repeated verbatim for the remote share
        /// username and password parameters below. The pairs compare equal, so a parameter id alone
        /// cannot tell the email credentials from the share credentials.
        /// </summary>
        public static Guid DomainEmailServerAuthenticationUsernameParameter = new Guid("f04f1caf-64e3-49bc-89ab-fa5dc03bb476");
        public static Guid DomainEmailServerAuthenticationPasswordParameter = new Guid("3b116583-810c-408a-b6bf-d65b55011ae1");
        public static Guid DomainAdminPhoneNumber = new Guid("5F06A7BC-C984-46ae-8CC5-80EFF205B757");
        public static Guid DomainRemoteShareAuthentication = new Guid("20E45957-D391-4958-AD2F-9A2CDC6045AA");
        /// <summary>
        /// Equal to DomainEmailServerAuthenticationUsernameParameter, and the password field below
        /// equals its email counterpart. The share path parameter after them has its own value.
        /// </summary>
        public static Guid DomainRemoteShareAuthenticationUsernameParameter = new Guid("f04f1caf-64e3-49bc-89ab-fa5dc03bb476");
        public static Guid DomainRemoteShareAuthenticationPasswordParameter = new Guid("3b116583-810c-408a-b6bf-d65b55011ae1");
        public static Guid DomainRemoteShareAuthenticationPath = new Guid("6D59769C-206E-4816-B0C1-409BDBF66720");
        /// <summary>
        /// The enable flag is its own setting with an alias. The drive mapping setting that follows
        /// has two distinct parameters, for path and drive letter, instead of an alias.
        /// </summary>
        public static Guid NetworkDriveMappingEnable = new Guid("{B6A328EE-225B-4C12-B44A-D87CB0531F4B}");
        public static Guid NetworkDriveMappingEnableParameter = NetworkDriveMappingEnable;
        public static Guid NetworkDriveMapping = new Guid("{5B3D15F0-7F0D-417E-9B2A-D6B0E3F3AD52}");
        public static Guid NetworkDriveMappingPathParameter = new Guid("{B19C9CD7-DA42-4663-A4CF-0189CD94C2D8}");
        public static Guid NetworkDriveMappingDriveLetterParameter = new Guid("{17CD74FF-EE17-4F92-B644-D3123D62EDCF}");
        /// <summary>
        /// Start, stop and failed each get a separate parameter id. None of them equals the
        /// notification setting id.
        /// </summary>
        public static Guid ServiceStatusNotification = new Guid("B248663E-DCC1-4FE0-87D1-F322E6B34EB4");
        public static Guid ServiceStatusNotificationStartParameter = new Guid("3FA63187-4691-4B00-ADC1-9A6DD2B673F5");
        public static Guid ServiceStatusNotificationStopParameter = new Guid("5A542C9B-E635-4E30-903A-7011F4231819");
        public static Guid ServiceStatusNotificationFailedParameter = new Guid("12897AD6-3CE4-4D72-9EFB-0893914B6D53");
        public static Guid AgilityECSConnection = new Guid("E82A4C4E-916A-4CD5-938B-956BC36FE7F9");
        public static Guid AgilityECSConnectionHostParameter = new Guid("0FF82327-7837-48A9-B405-091C0C0BF02D");
        public static Guid AgilityECSConnectionPortParameter = new Guid("B4DAC1FC-61E1-4E5C-9E81-605272232253");
        /// <summary>
        /// The three log size settings each pair an id with an alias parameter that holds the same
        /// Guid.
        /// </summary>
        public static Guid ErrorLogMaxSize = new Guid("94300EEF-D126-4DAB-A557-AEB46FB1D1AB");
        public static Guid ErrorLogMaxSizeParameter = ErrorLogMaxSize;
        public static Guid ChangeLogMaxSize = new Guid("44471E1A-426D-4284-9E9E-8D74CA9DCC65");
        public static Guid ChangeLogMaxSizeParameter = ChangeLogMaxSize;
        public static Guid BillingLogMaxSize = new Guid("E6B1894F-FAEF-4B80-A293-50924E1F058C");
        public static Guid BillingLogMaxSizeParameter = BillingLogMaxSize;
        /// <summary>
        /// Five distinct parameter ids follow this setting; the last uses mixed-case hex, which
        /// parses the same as uppercase.
        /// </summary>
        public static Guid SigniantSetting = new Guid("4E654830-763C-43d6-8B01-48B1350728DF");
        public static Guid SigniantMxAgentNameParameter = new Guid("ACFF7619-E75A-4DAD-87F2-8B0E99AAD769");
        public static Guid SigniantMxAgentParameter = new Guid("E7958FD8-2159-46B3-B225-16959C427CE4");
        public static Guid SigniantMxUsernameParameter = new Guid("F9463054-CCFA-4133-AD31-57CE56E69C49");
        public static Guid SigniantMxPasswordParameter = new Guid("9D5E5D47-5569-4843-8057-FE5C90E62A3E");
        public static Guid SigniantMxCertParameter = new Guid("153E4079-2AC7-4fec-B21F-A842E4EE2C2E");
        public static Guid CloudSetting = new Guid("E1F7402F-4174-47F3-BBB9-42D237D1C4B0");
        /// <summary>
        /// Only this parameter in the group uses the braced form; the value is unaffected.
        /// </summary>
        public static Guid CloudEnabledParameter = new Guid("{89E17A19-7BD5-4266-91E5-4EAE58B0DECE}");
        public static Guid CloudNameParameter = new Guid("2BBBE89D-0B72-4D1A-971B-0E4EC293FC33");
        public static Guid CloudAccessKeyParameter = new Guid("55F8D64F-A607-4040-91F0-242607CFC403");
        public static Guid CloudSecretAccessKeyParameter = new Guid("A5F74183-FCD3-438A-82FC-52632EF8A269");
        /// <summary>
        /// Two tar format parameters and a size parameter, all with their own ids distinct from the
        /// packager setting.
        /// </summary>
        public static Guid PackagerSetting = new Guid("9A35F3A1-D38A-4721-BA2A-DFC81F72C1E2");
        public static Guid PackagerDefaultTarFormatParameter = new Guid("CBB1B66A-AB3B-4BF9-B937-1B20A519B934");
        public static Guid PackagerAlternateTarFormatParameter = new Guid("5CEC0B06-2355-411D-BD03-BAEB895D01C5");
        public static Guid PackagerUstarMaxFileSizeParameter = new Guid("7FD36EBB-76EC-4275-98E1-79ABA0FB7AD6");
        public static Guid EnableJobBasedLoadBalancing = new Guid("21BC43AF-2815-41B6-817D-D45103B00DE7");
        /// <summary>
        /// Aliases EnableJobBasedLoadBalancing, so comparisons against either field give the same
        /// result.
        /// </summary>
        public static Guid EnableJobBasedLoadBlancingParameter = EnableJobBasedLoadBalancing;
        /// <summary>
        /// This id and the two after it, like the backup pair below, are declared without a
        /// Parameter suffix or alias. Each has its own value.
        /// </summary>
        public static Guid ComponentPackageManagement = new Guid("6F3A90DE-B00B-4B0A-9F17-DD739E714EE8");
        public static Guid ComponentPackageManagementDepotLocation = new Guid("250D46CE-0DBA-4E94-9DDD-E29A83029D27");
        public static Guid ComponentPackageManagementDatabaseUpdated = new Guid("09F422F5-8FB9-4234-8F8A-627C9069ACD3");
        public static Guid WorkflowBackup = new Guid("EB6BB043-FB1A-4408-A0D7-079E1FEA9F55");
        public static Guid WorkflowBackupLocation = new Guid("EEF0693A-CAEC-402B-A8CA-3B5AFA97ACD1");
        /// <summary>
        /// Fields marked readonly, like this group and the last group, can only be assigned in
        /// their initializers or this type's static constructor. The plain static fields elsewhere
        /// in the class can be assigned by any code that can see them, and an alias copied earlier
        /// keeps its old value.
        /// </summary>
        public static readonly Guid InterplaySetting = new Guid("9F5FE7D0-E526-43AD-BA5B-2744B915FA6A");
        public static readonly Guid InterplayNameParameterId = new Guid("118A2666-78B7-479D-B2DC-1F44486EF72C");
        public static readonly Guid InterplayServerParameter = new Guid("2716A62E-AA6E-4BCC-AAB6-D23EFB16EA55");
        public static readonly Guid InterplayPortParameter = new Guid("B7A5E617-7101-4EA3-BDF7-501C26DFE437");
        public static readonly Guid InterplayWorkgroupParameter = new Guid("184B8000-3DE2-43A7-938A-BA9463C885F6");
        public static readonly Guid InterplayUsernameParameter = new Guid("A9CED4B9-4D47-455A-A867-141C06855732");
        public static readonly Guid InterplayPasswordParameter = new Guid("12ED5B3C-8290-4327-8F70-83B926377EFE");
        /// <summary>
        /// These three fields are plain static again, not readonly, although they follow the same
        /// setting-then-parameters pattern.
        /// </summary>
        public static Guid DashboardLinkSetting = new Guid("0CD83DC3-9463-403D-A681-993A100CC38E");
        public static Guid DashboardLinkNameParameter = new Guid("ABE9F63D-B6F0-4EC3-80F8-F54C9FA68641");
        public static Guid DashboardLinkAddressParameter = new Guid("3A9C4609-7AB3-4E98-8BF9-3BCFC2E36DD4");
        /// <summary>
        /// Readonly, braced literals; the name, description and endpoint type parameters each have
        /// distinct values from this setting id.
        /// </summary>
        public static readonly Guid SocialEndpointCredentialSetting = new Guid("{E39E43C5-F880-46B1-A891-DCD0D4D9373B}");
        public static readonly Guid SocialEndpointCredentialNameParameterId = new Guid("{3479EB78-9D70-463C-A4D7-542C24F5E66C}");
        public static readonly Guid SocialEndpointCredentialDescriptionParameterId = new Guid("{058A17D0-D35E-4F7B-BDC6-232BE4FABA5C}");
        public static readonly Guid SocialEndpointCredentialEndpointTypeParameterId = new Guid("{04693F80-5A6D-4BEF-B7B1-A5A98AC0C5BC}");
    }
}
