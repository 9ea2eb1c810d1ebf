/*
 * Defines license feature identifiers as Guid fields and builds Feature objects around some of
 * them for callers that check licensing. Each Feature property constructs a fresh object on every
 * read. It passes the identifier and, where given, a display name and a LicenseRestriction. Some
 * properties also add alternate identifiers, so one Feature can be matched by more than one Guid.
 * The static fields are public, writable and unshared with any instance, so getters and
 * IsLightspeedSessionIdentifier read whatever value a field holds at call time. Several fields
 * hold the same Guid value, so comparisons cannot tell those features apart.
 */
using System;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Constants
{
    /// <summary>
    /// Every member is static, so nothing here depends on an instance; callers reach the
    /// identifiers and features through the type name.
    /// </summary>
    public class Features
    {
        #region Feature lists
        /// <summary>
        /// These values are parsed once, when the static fields are first initialized. Guid parsing
        /// ignores letter case and accepts both the plain and the braced forms, so the mixed
        /// spellings below all yield ordinary Guid values.
        /// </summary>
        public static Guid ArrayProFeatureIdentifier = new Guid("72E352F6-18CF-4372-B333-A732FBCE93AF");
        public static Guid ForwardIdentifier = new Guid("DB16A431-8DFF-4c6c-9944-F9A437B0949D");
        public static Guid ReceiveIdentifier = new Guid("06F3CEFA-53BE-4226-B7FC-A0F5571B5D35");
        public static Guid WorkflowIdentifier = new Guid("9BA1832E-AB2C-43ad-98B5-8D8F352D0768");
        /// <summary>
        /// Fields with no access modifier are private. These six identifiers are reachable from
        /// outside only through the Feature properties that wrap them, such as WorkflowPortal or
        /// VodDai.
        /// </summary>
        static Guid WorkflowPortalIdentifier = new Guid("0D3D26B1-7D3B-4efb-B76A-101C1CC4DACB");
        static Guid VodPortalIdentifier = new Guid("DD22F724-38CA-4184-96EE-6058CC11CEE7");
        static Guid VodDaiIdentifier = new Guid("EA0C35C0-6CA9-46AA-9638-015B9EEAF0D5");
        /// <summary>
        /// Holds the same value as the public TempoIdentifier, so a feature built from either id
        /// matches a check against the other.
        /// </summary>
        static Guid TempoPortalIdentifier = new Guid("E71AFB6E-D882-498C-9C3F-49F7A94BD03A");
        static Guid SyndicationPortalIdentifier = new Guid("{B95298D2-1E2E-4912-A9F8-1B43D5109798}");
        static Guid LoggingPortalIdentifier = new Guid("586C77A3-BDBB-4D93-A09D-E5CD1F05A4B1");
        public static Guid DecideIdentifier = new Guid("DFC67CA6-C951-4413-9672-9D1B2B39A38F");
        /// <summary>
        /// Holds the same value as WorkflowAnalyticsIdentifier. The Sdk feature and the four
        /// analytics features below therefore carry one identical id, and a comparison on the id
        /// alone cannot distinguish them.
        /// </summary>
        public static Guid SdkIdentifier = new Guid("7F300BA4-5E72-4B53-9087-2C2FC91F2E23");
        public static Guid ComputeIdentifier = new Guid("0F7F993E-3555-47f7-B2FD-3BAB07ABBFDC");
        public static Guid ConstructIdentifier = new Guid("1E8C910E-D033-49B8-8E87-EA20F59C7422");
        public static Guid TokensDocumentIdentifier = new Guid("91610929-C4BD-491e-B540-B66A280A4DFE");
        public static Guid VantageBaseFunctionalityIdentifier = new Guid("9029861f-dec3-4c9f-bbcc-d33920dac73b");
        public static Guid ResilienceAndOptimizationIdentifier = new Guid("78436535-066D-4DD3-B624-970197F202C8");
        public static Guid OpenWorkflowFeatureIdentifier = new Guid("C2D72D6F-B25C-4246-9326-2138E0F8871C");
        public static Guid LightSpeedFallbackPerActionIdentifier = new Guid("F6D17E14-4409-4508-B617-C787D1B4B659");
        public static Guid BroadcastServerProtocolSkuIdentifier = new Guid("b87388d0-d60a-11de-8a39-0800200c9a66");
        public static Guid TranscodeProFeatureIdentifier = new Guid("{68854036-D33E-4270-AFDC-8575393B6CE9}");
        public static Guid TranscodeBaseFeatureIdentifier = new Guid("{0834E030-CFE5-4a0a-B323-E9046973D149}");
        public static Guid TranscodeDecodingFeatureIdentifier = new Guid("FFD5CD6E-482D-42cb-8B88-70CCC55AEF48");
        /// <summary>
        /// Holds the same value as BlackDetectionFeatureIdentifier, so a license check for one also
        /// succeeds for the other.
        /// </summary>
        public static Guid AnalysisFeatureIdentifier = new Guid("38D718C4-9FA0-44A8-91FF-4D2969D4EE9E");
        /// <summary>
        /// Holds the same value as VantageConnectFeatureIdentifier, which the VantageConnect
        /// property wraps.
        /// </summary>
        public static Guid MetadataFeatureIdentifier = new Guid("1072661F-A858-4a2d-BE0B-905E0CBFAA9A");
        /// <summary>
        /// BottleneckAnalysis, ExecutionAnalysis, DynamicExecutionAnalysis and RankWorkflows all
        /// build their Feature from this one field.
        /// </summary>
        public static Guid WorkflowAnalyticsIdentifier = new Guid("7F300BA4-5E72-4B53-9087-2C2FC91F2E23");
        public static Guid AgilityBridgeIdentifier = new Guid("5644B127-0D12-495A-9F80-ED0512D42159");
        public static Guid SigniantConnectorIdentifier = new Guid("56AB9BD5-4B3F-467C-A351-4EDB0B8C24EB");
        public static Guid UserAdministrationIdentifier = new Guid("43E75911-3EE4-449F-A24F-DB02638CF3AC");
        public static Guid CustomViewIdentifier = new Guid("B385B8A0-BCAF-4DEE-A582-52B4FEFD757A");
        public static Guid ActionColumnsIdentifier = new Guid("FC04DE88-8F94-4A48-8CAB-500DF447D4A4");
        /// <summary>
        /// Holds the same value as WebSimpleTranscodingIdentifier on the next line. The
        /// WebJobStatus and WebSimpleTranscoding features therefore end up with equal ids.
        /// </summary>
        public static Guid WebJobStatusIdentifier = new Guid("70905B49-756D-4DCA-BF2E-6739903181F6");
        public static Guid WebSimpleTranscodingIdentifier = new Guid("70905B49-756D-4DCA-BF2E-6739903181F6");
        public static Guid WebDashboardIdentifier = new Guid("0F5E16B3-C6C5-4B9E-9999-45FAA1DCA179");
        public static Guid ReportingIdentifier = new Guid("A702069C-67D1-4BE5-A862-4DE7658D744D");
        public static Guid TrafficManagerFeatureIdentifier = new Guid("{3EEE5435-C3D1-46C4-8189-AF0FAA278F30}");
        /// <summary>
        /// Static initializers run in textual order, and Guid is a value type, so this copies the
        /// value VantageBaseFunctionalityIdentifier holds at this moment. If this line moved above
        /// that field, it would copy Guid.Empty. Reassigning the source field later would not
        /// change this one.
        /// </summary>
        public static Guid WorkorderFeatureIdentifier = VantageBaseFunctionalityIdentifier;
        public static Guid TrafficManagerDublistFeatureIdentifier = new Guid("{7999F57A-D544-4D35-A9BD-4FEFD3B563B6}");
        public static Guid CameraIngestFeatureIdentifier = new Guid("B7C05790-3BA6-4F1C-B098-874A41D7EB2A");

        public static Guid VantageConnectFeatureIdentifier = new Guid("1072661F-A858-4a2d-BE0B-905E0CBFAA9A");
        public static Guid LightspeedAccessFeatureIdentifier = new Guid("38AE8991-134C-4E07-973B-C3CA61CE9FB2");
        public static Guid VirtualLightspeedFeatureIdentifier = new Guid("96BD9EA4-595C-4BED-BE64-B2D62907DA69");
        public static Guid VirtualLightspeed4xFeatureIdentifier = new Guid("BAC45BE2-CE30-4232-B43D-2D368A697B5F");
        /// <summary>
        /// Differs from LightspeedAccessFeatureIdentifier in its second group, so the two compare
        /// unequal and grant separate features.
        /// </summary>
        public static Guid LightspeedBundleAccessFeatureIdentifier = new Guid("38AE8991-0001-4E07-973B-C3CA61CE9FB2");

        public static Guid K80LightspeedBundleAccessFeatureIdentifier = new Guid("C99DC290-F105-4761-AC86-70C909C2E604");
        public static Guid TempoIdentifier = new Guid("E71AFB6E-D882-498C-9C3F-49F7A94BD03A");
        /// <summary>
        /// This id and the three session ids after it are checked by IsLightspeedSessionIdentifier.
        /// The last three are also the alternates of the LightSpeedSession feature, so adding a
        /// session id means updating both places.
        /// </summary>
        public static Guid LightspeedSessionIdentifier = new Guid("B63B2F4C-8210-4F12-BBA5-80819AE99B2F");
        public static Guid G5SessionId = new Guid("58920261-7285-4A39-951F-9BC6D53C2B80");
        public static Guid G6SessionId = new Guid("4F86F59C-358F-406E-83DF-13EE5AF2CE86");
        public static Guid Lightspeed4xSessionId = new Guid("8508027D-2F7F-4225-9D0B-1A46121222AB");

        /// <summary>
        /// None of the identifiers from here through
        /// MultiscreenABROptimizeBaseLicenseFeatureIdentifier is wrapped by a Feature property in
        /// this class; callers compare against the Guid values directly.
        /// </summary>
        public static Guid MultiScreenIdentifier = new Guid("C9AEB952-B8E7-4410-BF44-5CB8A6780075");
        public static Guid GatherActionFeatureIdentifier = new Guid("9024072F-AD50-410D-87EF-883C3DC217BE");
        public static Guid LookupActionIdentifier = new Guid("{ECB764E0-3EA5-4679-AB16-42C98EFA8448}");

        public static Guid BatonActionFeatureIdentifier = new Guid("3E25D530-6CA6-41A0-BE84-CCC1D8484A60");
        public static Guid eMotionActionFeatureIdentifier = new Guid("96B9A3D1-4A93-4861-9EA3-F6230889966F");
        public static Guid SoftelSwift_vTxActionFeatureIdentifier = new Guid("5A8B18CD-3E0A-4092-A1D5-1E3046FA2550");
        public static Guid NexidiaActionFeatureIdentifier = new Guid("53F0FBB3-3758-4FB1-AC1F-B269A23BD080");
        public static Guid TektronicsCerifyActionFeatureIdentifier = new Guid("35239C66-E208-404D-9FB6-9B6D6B5C6AD9");
        public static Guid Minnetonka_AudioToolsActionFeatureIdentifier = new Guid("3E209093-3B26-40F2-BDA5-C22350A2D9B1");
        public static Guid VidCheckerActionFeatureIdentifier = new Guid("55902E4C-7417-42F5-8E54-6A4EBC714396");
        /// <summary>
        /// Holds the same value as the field on the next line, so the two are interchangeable in
        /// any comparison.
        /// </summary>
        public static Guid AsperaFeatureIdentifier = new Guid("E8D22855-1FFF-47D9-AD8A-59D47BDCB5C0");
        public static Guid AsperaFaspexActionFeatureIdentifier = new Guid("E8D22855-1FFF-47D9-AD8A-59D47BDCB5C0");
        public static Guid SigniantCteActionFeatureIdentifier = new Guid("56AB9BD5-4B3F-467C-A351-4EDB0B8C24EB");
        public static Guid FileCatalystActionFeatureIdentifier = new Guid("BE989BFB-ADA1-4F91-A66A-659FDCA67D02");
        public static Guid PulsarActionFeatureIdentifier = new Guid("26EF2287-6059-4BEB-A216-B9A5BB1DDFCC");
        public static Guid SocialMediaFeatureIdentifier = new Guid("6B232B7A-A57C-4C43-BE05-554D17BF4E46");

        public static Guid MediaInfoActionFeatureIdentifier = new Guid("{F9001148-658C-4DF8-93F7-7D22F6E6042D}");
        public static Guid ReportActionFeatureIdentifier = new Guid("{19EE8AFC-EC5A-495F-BA4F-894403ABDD0C}");
        /// <summary>
        /// Despite the name, this is a Guid identifier like its neighbours, not a Feature object.
        /// </summary>
        public static Guid AnalysisProFeature = new Guid("{67FBBD80-244A-4476-8867-BB1518F19C54}");
        public static Guid QCActionFeatureIdentifier = new Guid("{DAEF8F64-2273-4442-A4D7-8DABE01E6344}");

        public static Guid PSNR_FeatureIdentifier = new Guid("632056D3-2713-4A77-B4F5-0AD4334666C5");
        public static Guid AdvancedAudioFeatureIdentifier = new Guid("B29DFC9E-7867-449b-809E-5A8E3ABCBD14");
        public static Guid MacroBlockDetectionFeatureIdentifier = new Guid("0CA3B56C-42DE-45E7-AF45-7BA6719813C2");
        public static Guid BlackDetectionFeatureIdentifier = new Guid("38D718C4-9FA0-44A8-91FF-4D2969D4EE9E");
        public static Guid InterlacingDetectionFeatureIdentifier = new Guid("8D63B2A8-BA33-4572-A291-0CA6C1A869AF");
        public static Guid LevelGamutCheckFeatureIdentifier = new Guid("BD1215FC-A061-45f9-8F79-44E0364063E1");
        public static Guid CurtainDetectionFeatureIdentifier = new Guid("2A12C6CD-4B11-4A03-BC7B-5DE839CB9708");
        public static Guid LetterBoxFeatureIdentifier = new Guid("44734B39-FF27-41C2-BE9E-18DE3DADBF0D");
        public static Guid SlateDetectionFeatureIdentifier = new Guid("BB9CB03A-BB60-41BD-9C6B-E8D007D8A8EF");
        public static Guid TelecineDetectionFeatureIdentifier = new Guid("C5768C04-6417-4DFD-A374-3E747C8AF911");
        public static Guid TelecineCadenceAnalysisIdentifier = new Guid("810D4101-47E2-4D68-A2D6-D4FB3A1401DE");
        public static Guid ColorLevelsFeatureIdentifier = new Guid("8D8C650B-1C0B-439E-A05B-008992BFAA23");
        public static Guid SceneChangeFeatureIdentifier = new Guid("8E7856EE-65F6-4D03-B869-DB0493E7E7F4");
        public static Guid DolbyEDetectionFeatureIdentifier = new Guid("7E7D27A1-E228-46AE-AAA5-E1ABE29D612F");
        public static Guid MediaPropertiesFeatureIdentifier = new Guid("64D2477D-78E9-4008-BE95-2BA2BCD4B677");
        public static Guid FilePropertyIdentificationFeatureIdentifier = new Guid("96576820-2553-4830-82EA-CEEF196C368D");
        public static Guid DurationDetectionFeatureIdentifier = new Guid("F0AAECC8-FCD1-4DB7-83D9-E44840D47485");
        public static Guid MediaMetadataFeatureIdentifier = new Guid("64236A56-ED4E-4f67-A713-A50527D79A05");
        public static Guid MD5HashFeatureIdentifier = new Guid("83C16136-970A-472a-ADCB-214D93BEEA00");
        public static Guid AncDetectionFeatureIdentifier = new Guid("20C73F56-6109-4870-B314-279FDC73EE32");


        public static Guid SsimPlusFeatureIdentifier = new Guid("{73B9869A-4AE7-4578-A3E0-16C3D331A172}");
        public static Guid QuickTimeMetadataFeatureIdentifier = new Guid("{F59115DA-8256-4D9E-87DA-0B9125DB0A32}");
        public static Guid AudioPeakLimiterFeatureIdentifier = new Guid("{A7B3A404-86E8-41FE-8FA0-3070950194A0}");
        public static Guid FilePropertiesFeatureIdentifier = new Guid("{0D4A3CFA-E3D7-407E-B45E-9613E95C72A0}");
        public static Guid SsimFeatureIdentifier = new Guid("{6D6EAB44-2AC0-433D-BC6D-B359BC20DD5B}");
        public static Guid AudioTrackFeatureIdentifier = new Guid("{A771D8D5-6BB2-4E57-A764-4DBF055CD811}");
        public static Guid ApplicationSpecificMetadataFeatureIdentifier = new Guid("{25D43E42-E6EA-4162-A16F-979731C73C99}");
        
        public static Guid PlaylistFeatureIdentifier = new Guid("92650D3D-EAE9-45D1-97FA-A30E25916801");
        public static Guid TranscodeFeatureIdentifier = new Guid("05BA73F8-D689-4933-A4A5-474CD22A7898");
        public static Guid CableFeatureIdentifier = new Guid("31F47CC1-7D25-49D6-A0E8-32F64B7C323E");
        public static Guid CaptionFeatureIdentifier = new Guid("A0A38C39-0DC4-4BFA-9043-66B5E737255F");
        public static Guid DolbyEDecoderFeatureIdentifier = new Guid("{B0112F70-9B7F-4c76-98DE-E531BFA86CAF}");
        

        public static Guid AvidAdvancedFeaturesIdentifier = new Guid("722406E6-B502-4D2F-AFFE-6B4300412BE0");
        public static Guid AvidServiceMonitorFeaturesIdentifier = new Guid("BE65CE87-FE24-4ADE-B371-7AA70A037CAA");
        public static Guid AvidServiceCheckinFeatureidentifier = new Guid("E71967F8-942D-498E-A1DA-EBA8513080DB");
        public static Guid MSCFlipBaseLicenseFeatureIdentifier = new Guid("D75DFF21-12FC-442D-A6BD-273177031F91");
        public static Guid MultiscreenABROptimizeBaseLicenseFeatureIdentifier = new Guid("033AAB5F-9043-4375-879B-7BD14A1D7344");
        /// <summary>
        /// From here to the end of this list, each identifier has a matching Feature property in
        /// the definitions region below.
        /// </summary>
        public static Guid VantageCaptureLicenseFeatureIdentifier = new Guid("04508DCD-34F9-489F-AC5B-A8988E2B837A");
        public static Guid ActionSdkFeatureIdentifier = new Guid("E90E4A3D-CFC6-4C0F-912D-E976D6F26F7C");
        public static Guid SplitAndStitchFeatureIdentifier = new Guid("96720CF2-1BFA-4315-BAB6-B71F7E3A3D0C");
        public static Guid ImfProducerFeatureIdentifier = new Guid("E37947C8-9601-4C9C-A2FE-BF6405F7631D");
        public static Guid ScriptManagementAccessFeatureIdentifier = new Guid("060CA867-166A-40F9-95F9-EC529B4CFC7D");
        public static Guid DoubleVantageCoreLicenseIdentifier = new Guid("D4219A91-E264-457F-976B-033B564D4A55");
        public static Guid UnlimitedVantageCoreLicenseIdentifier = new Guid("030D87E7-6802-4D94-B62B-C255F4DBCD16");
        public static Guid VantageCloudPortDesignerLicenseId = new Guid("703247DF-3E3F-459A-8D1A-CB5CA7716F4A");
        #endregion
        #region Feature definitions

        /// <summary>
        /// Each getter in this region builds a new Feature on every read, so callers never share or
        /// mutate one another's instance. This one uses the three-argument constructor, supplying a
        /// display name and the Inoperable restriction.
        /// </summary>
        public static Feature ActionSdkFeature
        {
            get
            {
                var feature = new Feature(ActionSdkFeatureIdentifier, "Action Definition SDK Access", LicenseRestriction.Inoperable);

                return feature;
            }
        }

        /// <summary>
        /// Uses the two-argument constructor, so it supplies a display name but no
        /// LicenseRestriction.
        /// </summary>
        public static Feature DoubleVantageCoreLicense
        {
            get
            {
                return new Feature(DoubleVantageCoreLicenseIdentifier, "Vantage DoubleCore Access");
            }
        }

        public static Feature UnlimitedVantageCoreLicense
        {
            get
            {
                return new Feature(UnlimitedVantageCoreLicenseIdentifier, "Vantage UnlimitedCore Access");
            }
        }

        /// <summary>
        /// Builds the Feature through a local before returning it. The result is the same as the
        /// direct returns used by other properties.
        /// </summary>
        public static Feature ScriptManagementAccess
        {
            get
            {
                var feature = new Feature(ScriptManagementAccessFeatureIdentifier, "Script Management");

                return feature;
            }
        }

        /// <summary>
        /// Wraps an id that differs from the bundle access id two properties below.
        /// </summary>
        public static Feature LightspeedAccess
        {
            get
            {
                return new Feature(LightspeedAccessFeatureIdentifier, "Lightspeed Access");
            }
        }

        /// <summary>
        /// This feature and the 4x variant below use separate identifiers, so holding one does not
        /// match a check for the other.
        /// </summary>
        public static Feature VirtualLightspeed
        {
            get
            {
                return new Feature(VirtualLightspeedFeatureIdentifier, "Virtual Lightspeed");
            }
        }

        public static Feature VirtualLightspeed4x
        {
            get
            {
                return new Feature(VirtualLightspeed4xFeatureIdentifier, "Virtual Lightspeed 4x");
            }
        }

        /// <summary>
        /// Carries no restriction argument, unlike the K80 bundle feature that follows.
        /// </summary>
        public static Feature LightspeedBundleAccess
        {
            get
            {
                return new Feature(LightspeedBundleAccessFeatureIdentifier, "Lightspeed Bundle Access");
            }
        }
        /// <summary>
        /// Uses its own identifier rather than the bundle access id above, and passes the
        /// Inoperable restriction.
        /// </summary>
        public static Feature K80BundleAccess
        {
            get
            {
                var feature = new Feature(K80LightspeedBundleAccessFeatureIdentifier, "K80 Lightspeed Bundle Access", LicenseRestriction.Inoperable);

                return feature;
            }
        }
        /// <summary>
        /// Its id equals the private TempoPortalIdentifier. This Inoperable feature and the
        /// unrestricted TempoPortal feature therefore share an identifier while differing in name
        /// and restriction.
        /// </summary>
        public static Feature Tempo
        {
            get
            {
                var feature = new Feature(TempoIdentifier, "Tempo", LicenseRestriction.Inoperable);

                return feature;
            }
        }

        /// <summary>
        /// The only feature here built with the Impaired restriction. Its three alternates are the
        /// generation-specific session ids, which IsLightspeedSessionIdentifier also recognizes.
        /// </summary>
        public static Feature LightSpeedSession
        {
            get
            {
                // The `Alternates = { ... }` form does not assign a new collection; it calls Add
                // on the collection the Feature already exposes, once for each id, in the order
                // listed.
                var feature = new Feature(LightspeedSessionIdentifier, "Lightspeed Session", LicenseRestriction.Impaired)
                                  {
                                      Alternates = { G5SessionId, G6SessionId, Lightspeed4xSessionId }
                                  };

                return feature;
            }
        }

        /// <summary>
        /// Wraps one of the private identifiers, so this property is the only outside route to that
        /// Guid.
        /// </summary>
        public static Feature WorkflowPortal
        {
            get
            {
                return new Feature(WorkflowPortalIdentifier, "Workflow Portal");
            }
        }
        public static Feature VodPortal
        {
            get
            {
                return new Feature(VodPortalIdentifier, "VOD Portal");
            }
        }
        public static Feature TempoPortal
        {
            get
            {
                return new Feature(TempoPortalIdentifier, "Tempo Portal");
            }
        }

        /// <summary>
        /// Adds TrafficManagerFeatureIdentifier as an alternate. The TrafficManager feature below
        /// is built from that same Guid as its primary id.
        /// </summary>
        public static Feature SyndicationPortal
        {
            get
            {
                var feature = new Feature(SyndicationPortalIdentifier, "Syndication Portal")
                {
                    Alternates = { TrafficManagerFeatureIdentifier }
                };

                return feature;
            }
        }

        /// <summary>
        /// Name-only constructor call; no restriction or alternates.
        /// </summary>
        public static Feature LoggingPortal
        {
            get
            {
                return new Feature(LoggingPortalIdentifier, "Logging Portal");
            }
        }

        /// <summary>
        /// Display name is passed exactly as written, slash included.
        /// </summary>
        public static Feature VodDai
        {
            get
            {
                return new Feature(VodDaiIdentifier, "VOD/DAI");
            }
        }

        /// <summary>
        /// Uses the single-argument constructor, so no display name or restriction is passed. This
        /// Guid is also an alternate of LightSpeedFallbackPerAction.
        /// </summary>
        public static Feature ResilienceAndOptimization
        {
            get
            {
                return new Feature(ResilienceAndOptimizationIdentifier);
            }
        }

        public static Feature OpenWorkflow
        {
            get
            {
                return new Feature(OpenWorkflowFeatureIdentifier);
            }
        }

        /// <summary>
        /// Lists two alternates, ResilienceAndOptimizationIdentifier and WorkflowIdentifier. Those
        /// are the primary ids of the ResilienceAndOptimization and Workflow features respectively.
        /// </summary>
        public static Feature LightSpeedFallbackPerAction
        {
            get
            {
                var feature = new Feature(LightSpeedFallbackPerActionIdentifier)
                                  {
                                      Alternates = {ResilienceAndOptimizationIdentifier, WorkflowIdentifier}
                                  };

                return feature;
            }
        }

        /// <summary>
        /// Like most properties from here to Workorder, this passes only the identifier.
        /// </summary>
        public static Feature WebDashboard
        {
            get
            {
                return new Feature(WebDashboardIdentifier);
            }
        }
        /// <summary>
        /// Built from the same Guid as WebSimpleTranscoding below, so the two Feature objects carry
        /// equal ids.
        /// </summary>
        public static Feature WebJobStatus
        {
            get
            {
                return new Feature(WebJobStatusIdentifier);
            }
        }


        public static Feature WebSimpleTranscoding
        {
            get
            {
                return new Feature(WebSimpleTranscodingIdentifier);
            }
        }

        public static Feature UserAdministration
        {
            get
            {
                return new Feature(UserAdministrationIdentifier);
            }
        }

        /// <summary>
        /// Built from WorkflowAnalyticsIdentifier, whose value equals SdkIdentifier.
        /// </summary>
        public static Feature BottleneckAnalysis
        {
            get
            {
                return new Feature(WorkflowAnalyticsIdentifier);

            }
        }

        /// <summary>
        /// Same identifier as BottleneckAnalysis; the two objects differ only in the property that
        /// produced them.
        /// </summary>
        public static Feature ExecutionAnalysis
        {
            get
            {
                return new Feature(WorkflowAnalyticsIdentifier);
            }
        }

        /// <summary>
        /// Third of the four properties built from WorkflowAnalyticsIdentifier.
        /// </summary>
        public static Feature DynamicExecutionAnalysis
        {
            get
            {
                return new Feature(WorkflowAnalyticsIdentifier);
            }
        }

        public static Feature CustomViews
        {
            get
            {
                return new Feature(CustomViewIdentifier);
            }
        }

        public static Feature ActionColumns
        {
            get
            {
                return new Feature(ActionColumnsIdentifier);
            }
        }

        public static Feature AgilityBridge
        {
            get
            {
                return new Feature(AgilityBridgeIdentifier);
            }
        }

        public static Feature SigniantConnector
        {
            get
            {
                return new Feature(SigniantConnectorIdentifier);

            }
        }

        /// <summary>
        /// Last of the four properties built from WorkflowAnalyticsIdentifier.
        /// </summary>
        public static Feature RankWorkflows
        {
            get
            {
                return new Feature(WorkflowAnalyticsIdentifier);
            }
        }

        public static Feature TokensDocument
        {
            get
            {
                return new Feature(TokensDocumentIdentifier);
            }
        }

        public static Feature Reporting
        {
            get
            {
                return new Feature(ReportingIdentifier);
            }
        }

        /// <summary>
        /// WorkflowIdentifier is also listed as an alternate of LightSpeedFallbackPerAction.
        /// </summary>
        public static Feature Workflow
        {
            get
            {
                return new Feature(WorkflowIdentifier);
            }
        }

        /// <summary>
        /// Its identifier equals MetadataFeatureIdentifier, which has no Feature property of its
        /// own.
        /// </summary>
        public static Feature VantageConnect
        {
            get
            {
                return new Feature(VantageConnectFeatureIdentifier);
            }
        }

        /// <summary>
        /// SdkIdentifier has the same value as WorkflowAnalyticsIdentifier, so this feature's id
        /// matches the analytics features above.
        /// </summary>
        public static Feature Sdk
        {
            get
            {
                var feature = new Feature(SdkIdentifier);

                return feature;
            }
        }

        /// <summary>
        /// This Guid also appears as an alternate of SyndicationPortal.
        /// </summary>
        public static Feature TrafficManager
        {
            get
            {
                return new Feature(TrafficManagerFeatureIdentifier);

            }
        }

        /// <summary>
        /// Reads WorkorderFeatureIdentifier, which was copied from
        /// VantageBaseFunctionalityIdentifier during initialization.
        /// </summary>
        public static Feature Workorder
        {
            get
            {
                return new Feature(WorkorderFeatureIdentifier);
            }
        }

        /// <summary>
        /// Expression-bodied getter style with the Inoperable restriction; it still builds a new
        /// object on each read.
        /// </summary>
        public static Feature VantageCaptureLicenseFeature
        {
            get { return new Feature(VantageCaptureLicenseFeatureIdentifier, "Vantage Capture", LicenseRestriction.Inoperable); }
        }

        /// <summary>
        /// ArrayProFeatureIdentifier is also the single alternate of SplitAndStitchFeature.
        /// </summary>
        public static Feature ArrayPro
        {
            get { return new Feature(ArrayProFeatureIdentifier, "Array Pro", LicenseRestriction.Inoperable); }
        }

        /// <summary>
        /// Pairs the Inoperable restriction with one alternate, ArrayProFeatureIdentifier.
        /// </summary>
        public static Feature SplitAndStitchFeature
        {
            get
            {
                var feature = new Feature(SplitAndStitchFeatureIdentifier, "Split-and-Stitch", LicenseRestriction.Inoperable)
                    {
                        Alternates =
                        {
                            ArrayProFeatureIdentifier
                        }
                    };
                return feature;
            }
        }

        /// <summary>
        /// Inoperable, with no alternates.
        /// </summary>
        public static Feature ImfProducerFeature
        {
            get { return new Feature(ImfProducerFeatureIdentifier, "IMF Producer", LicenseRestriction.Inoperable); }
        }

        /// <summary>
        /// Wraps VantageCloudPortDesignerLicenseId, whose name ends in Id rather than Identifier.
        /// </summary>
        public static Feature VantageCloudPortDesignerLicenseFeature
        {
            get { return new Feature(VantageCloudPortDesignerLicenseId, "Cloud Port Designer", LicenseRestriction.Inoperable); }
        }

        #endregion Feature definitions

        /// <summary>
        /// Returns true when the Guid equals the primary session identifier or one of the three
        /// generation-specific session ids, and false otherwise. For example, G6SessionId fails the
        /// first two checks and returns true at the third, while Guid.Empty fails all four and
        /// returns false.
        /// </summary>
        public static bool IsLightspeedSessionIdentifier(Guid featureId)
        {
            // The checks read the static fields on each call, so the method follows any
            // reassignment of them; the order of the checks does not change the result.
            if (featureId == LightspeedSessionIdentifier)
            {
                return true;
            }
            if (featureId == G5SessionId)
            {
                return true;
            }
            if (featureId == G6SessionId)
            {
                return true;
            }
            if (featureId == Lightspeed4xSessionId)
            {
                return true;
            }
            // Any Guid outside the four session ids ends here, including ids unrelated to
            // sessions.
            return false;


        }

        /// <summary>
        /// Identifiers grouped by product family, each with similar capability suffixes. Of those
        /// from here through OmneonUserDataAnalyzerFeatureId, only the two Conform layer ids are
        /// wrapped by Feature properties below.
        /// </summary>
        public static Guid Flip64IdrInsertionIdentifier = new Guid("{9764884E-207E-464B-A4A7-B2B8FBE09599}");
        public static Guid Flip64DirectConvertFeatureIdentifier = new Guid("{64EB91CB-AB78-4702-856D-A256E0A75E93}");
        public static Guid Flip64InterlacingRulesFeatureIdentifier = new Guid("{89998F26-C019-4279-9D44-433804AEB528}");
        public static Guid Flip64_AC3_FeatureIdentifier = new Guid("{3F623BBC-6CC1-4FFD-92C8-6C52D371EEB1}");
        public static Guid Flip64_EAC3_FeatureIdentifier = new Guid("{575D3F42-9834-42A2-964D-8C0746C5CFEF}");
        public static Guid Flip64_ARD_ZDF_Xavc_Feature_identifier = new Guid("{9896BC6C-57D4-4E15-970D-6B8E76A3B168}");
        public static Guid Flip64_ARD_ZDF_XDCAM_Feature_identifier = new Guid("{332717CF-C16D-4FD1-9BBC-30E5CDE407D2}");
        public static Guid Flip64DarkEnergyFeatureIdentifier = new Guid("{CB480F2A-22B7-48A9-BF6A-D7AEEFC341C3}");
        public static Guid Flip64_Audio_DirectConvertFeatureIdentifier = new Guid("{7F017730-C2D1-40D2-AFC9-317A6738C574}");
        public static Guid Flip64_ProRes_422_CodecFeatureIdentifier = new Guid("{1FA7213D-AFD5-45A7-9019-419CC98846B2}");
        public static Guid Flip64_ProRes_444_CodecFeatureIdentifier = new Guid("{98363C7B-4CB9-43F0-A842-86ED5C3676EE}");
        public static Guid CableIdrInsertionIdentifier = new Guid("{5A8119D8-CBF6-4FBD-AD0C-37588EE9A602}");
        public static Guid CableDirectConvertFeatureIdentifier = new Guid("{2E1BF003-3150-44D0-83ED-1E1A51938A28}");
        public static Guid CableInterlacingRulesFeatureIdentifier = new Guid("{3ACD603E-5C01-4908-B270-73C80182F2AD}");
        public static Guid CableDarkEnergyFeatureIdentifier = new Guid("{AFA93C1A-D73E-43C2-9B73-F51C2E277C4B}");
        public static Guid Cable_AC3_FeatureIdentifier = new Guid("{853D4BC6-44FB-42DD-980C-5CA5DAB4085E}");
        public static Guid Cable_EAC3_FeatureIdentifier = new Guid("{1F52DD86-6D27-4BBC-A204-C908B48858F4}");
        public static Guid Multiscreen_AC3_FeatureIdentifier = new Guid("{2B32987A-6914-4F53-B3F3-ED2095C41426}");
        public static Guid Multiscreen_EAC3_FeatureIdentifier = new Guid("{85A49F1D-E107-4F88-8471-1BE4967B08CA}");
        public static Guid MultiscreenIdrInsertionIdentifier = new Guid("{075D3653-5FF4-4D3C-9C8F-4A93B560C6FC}");
        public static Guid MultiscreenInterlacingRulesFeatureIdentifier = new Guid("{46F99A4C-0B67-47EF-A692-08B8F02120EA}");
        public static Guid MultiscreenDirectConvertFeatureIdentifier = new Guid("{F899AE99-4C9C-4DAB-A2C3-DB4ADB4ED330}");
        public static Guid ConformIdrInsertionIdentifier = new Guid("{75BEC185-FD74-45A3-8685-9EBB44DE7778}");
        public static Guid Conform_AC3_FeatureIdentifier = new Guid("{60F11670-CCB1-4BEE-B571-40ABB9CFFE17}");
        public static Guid Conform_EAC3_FeatureIdentifier = new Guid("{6F2D3CCA-89F1-4B55-82FE-EA8EA3AB4B77}");
        public static Guid Conform_DNxHR_FeatureIdentifier = new Guid("{FC59A6F3-69C2-41B8-8922-3AFA33B0FE48}");
        /// <summary>
        /// Written in lower case without braces, unlike its neighbours; Guid parsing gives the same
        /// kind of value either way.
        /// </summary>
        public static Guid Conform_ProRes_422_CodecFeatureIdentifier = new Guid("6efb4f68-39f0-4f8a-8f25-3e6d9b5579c4");
        public static Guid Conform_ProRes_444_CodecFeatureIdentifier = new Guid("{32835B49-C65F-4333-932E-D1B35646B00C}");
        /// <summary>
        /// Wrapped by Conform_2Layer_Feature below.
        /// </summary>
        public static Guid Conform_2Layer_FeatureIdentifier = new Guid("{A02177E2-225B-4F7A-80CD-604DE4633C6D}");
        /// <summary>
        /// Wrapped by Conform_MultiLayer_Feature below.
        /// </summary>
        public static Guid Conform_MultiLayer_FeatureIdentifier = new Guid("{C9262761-6EDF-49BF-B357-1003764AD516}");
        public static Guid Tempo_AC3_FeatureIdentifier = new Guid("{E0A9B687-1875-45DC-BA03-0F6AC81E430E}");
        public static Guid Tempo_EAC3_FeatureIdentifier = new Guid("{BEF7B83B-9323-4D9F-A9CF-2AB19C432E5A}");
        public static Guid Tempo_IdrInsertionIdentifier = new Guid("{F97C9EF8-C913-4526-990F-9F40C545C1E4}");
        public static Guid Tempo_DNxHR_FeatureIdentifier = new Guid("{3CC98229-90E0-473D-99AE-DA05F734B9B2}");
        public static Guid Tempo_ProRes_422_CodecFeatureIdentifier = new Guid("{C3151BD2-238E-4FE4-8DB3-725ABBA62434}");
        public static Guid Tempo_ProRes_444_CodecFeatureIdentifier = new Guid("{4514CBC3-55B3-4CB9-9F67-E9A683C98480}");
        public static Guid OmneonUserDataAnalyzerFeatureId = new Guid("{AB7F5F20-30B2-4CDD-9F18-A4049E522E23}");

        /// <summary>
        /// This identifier and every one after it in the class has a matching Feature property
        /// further down.
        /// </summary>
        public static Guid HttpNotifyInCP2Indentifier = new Guid("{D2D9A1E0-0A60-4EBC-B78A-5AE60C2F7915}");
        public static Guid TransformAttachToAttachInCP2Identifier = new Guid("{CB16093A-11B2-4B1E-9A80-9FB114258635}");

        public static Guid Populate_FileVariableFromItemIdentifier = new Guid("{6C2FF557-D781-4B76-8DB2-702AC79179A3}");
        public static Guid Populate_ItemFromFileIdentifier = new Guid("{7DE68A39-0BC1-4A7B-9791-923841900FEF}");
        public static Guid Populate_VariableFromAttachmentId = new Guid("{A9E62120-7839-4E13-95C3-F46B954EE8BF}");

        public static Guid Automate_AdId_FeatureId = new Guid("{DA7B8BCE-8EA8-4427-B09A-1EE6C37DE5C2}");
        public static Guid Automate_BxfFile_FeatureId = new Guid("{46785810-73A3-4ECD-9DEB-C8F3E68082EB}");

        /// <summary>
        /// Inoperable, like the multi-layer feature that follows; the two use distinct identifiers.
        /// </summary>
        public static Feature Conform_2Layer_Feature
        {
            get
            {
                return new Feature(Conform_2Layer_FeatureIdentifier, "Conform Two Layer", LicenseRestriction.Inoperable);
            }
        }

        /// <summary>
        /// Built from Conform_MultiLayer_FeatureIdentifier with the Inoperable restriction.
        /// </summary>
        public static Feature Conform_MultiLayer_Feature
        {
            get
            {
                return new Feature(Conform_MultiLayer_FeatureIdentifier, "Conform Multi Layer", LicenseRestriction.Inoperable);
            }
        }

        /// <summary>
        /// Reads the field spelled HttpNotifyInCP2Indentifier. The display name passed here does
        /// not repeat the property name.
        /// </summary>
        public static Feature HttpNotifyInCP2
        {
            get
            {
                return new Feature(HttpNotifyInCP2Indentifier, "ExternalShellInCloudPort");
            }
        }

        /// <summary>
        /// Two-argument constructor, so no restriction is passed.
        /// </summary>
        public static Feature TransformAttachToAttachInCP2
        {
            get
            {
                return new Feature(TransformAttachToAttachInCP2Identifier, "Transform Attachment to Attachment");
            }
        }

        /// <summary>
        /// Display name only; no restriction or alternates.
        /// </summary>
        public static Feature Populate_FileVariableFromItem
        {
            get
            {
                return new Feature(Populate_FileVariableFromItemIdentifier, "Populate File Variable from Item");
            }
        }
        /// <summary>
        /// Display name only; uses Populate_ItemFromFileIdentifier.
        /// </summary>
        public static Feature Populate_ItemFromFile
        {
            get
            {
                return new Feature(Populate_ItemFromFileIdentifier, "Populate Item from File");
            }
        }

        /// <summary>
        /// Reads Populate_VariableFromAttachmentId, whose name ends in Id rather than Identifier.
        /// </summary>
        public static Feature Populate_VariableFromAttachment
        {
            get
            {
                return new Feature(Populate_VariableFromAttachmentId, "Populate Variable From Attachment");
            }
        }

        /// <summary>
        /// Display name only; uses Automate_AdId_FeatureId.
        /// </summary>
        public static Feature Automate_AdId_Feature
        {
            get
            {
                return new Feature(Automate_AdId_FeatureId, "Automate AdID");
            }
        }

        /// <summary>
        /// Last property in the class; display name only, built from Automate_BxfFile_FeatureId.
        /// </summary>
        public static Feature Automate_BxfFile_Feature
        {
            get
            {
                return new Feature(Automate_BxfFile_FeatureId, "Automate BXF File");
            }
        }
    }
}
