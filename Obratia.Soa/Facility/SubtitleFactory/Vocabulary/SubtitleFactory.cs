/*
 * Holds the fixed Guid identifiers that the subtitle factory vocabulary compares against:
 * container formats, the writers and readers for them, real-time metrics and stream slots, and
 * processing categories. Nothing here computes anything. Each field's value is built by the static
 * initializer when the class is first used. Code elsewhere gives a Guid from a deserialized action
 * its meaning by comparing it by value with one of these fields, as SubtitleValidationRules does
 * for writer identifiers. The Namespace constant is the default XML namespace that
 * SubtitleFactoryAction registers for serialization.
 */
namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
	using System;
	using System.Xml.Serialization;

	using Obratia.Soa.Vocabulary;
	public static class SubtitleFactory
	{
		/// <summary>
		/// Because this is a compile-time constant, its value is copied into any assembly that uses
		/// it. SubtitleFactoryAction passes it as the default, prefix-less XML namespace for
		/// serialized actions.
		/// </summary>
		public const string Namespace = "urn:obratia.net:soa:subtitlefactory";

		#region Writer Container Identifiers

		/// <summary>
		/// Container identifiers name a format, not the code that handles it: the writer and reader
		/// regions below hold different Guids for the same formats, so a check against
		/// Output.Writer.Identifier must use the writer field, not the one here. These fields are
		/// static and assignable rather than readonly, so every comparison sees whatever value the
		/// field holds at that moment.
		/// </summary>
		public static Guid TifoContainerIdentifier = new Guid("{391BC4DF-627A-44F8-9D14-A5059E1E59C4}");
		public static Guid DvbSubContainerIdentifier = new Guid("{AE15796A-0398-482D-B0BF-F01809973A34}");
		public static Guid MovContainerIdentifier = new Guid("{1216B8F3-61E6-4710-BE95-0483961770F5}");
		public static Guid Mpeg4ContainerIdentifier = new Guid("{FE48D4CF-861E-4437-B63F-5FE393B94589}");
		public static Guid Mpeg2ProgramContainerIdentifier = new Guid("{485C1D0B-E547-4EC5-9D71-D0D74D73024B}");
		public static Guid Mpeg2TransportContainerIdentifier = new Guid("{32F58E90-8F80-406C-B5F0-F9B9F8AEA360}");
		public static Guid GxfContainerIdentifier = new Guid("{8EDCBDC9-A9A4-4C9D-93E4-916624E55E49}");
		public static Guid LxfContainerIdentifier = new Guid("{E3E6BA76-95C4-44E1-BC95-E1C3C467778A}");
		public static Guid MxfOp1aContainerIdentifier = new Guid("{0C72C0DB-5515-4B07-9D7F-593A625D1A4B}");
		public static Guid MxfOpAtomContainerIdentifier = new Guid("{14ACC32A-11F0-4ECA-8F5D-BE602F6168C8}");
		public static Guid MxfAs02ContainerIdentifier = new Guid("{70E09054-B464-4E7F-B581-63918D569249}");
		public static Guid AviContainerIdentifier = new Guid("{53B23C26-131A-4347-9E90-A3458FC6C8E3}");
		public static Guid Y4mContainerIdentifier = new Guid("{392F1D4F-4CAA-4BAF-84C8-34F8BFAC2280}");
		public static Guid DvContainerIdentifier = new Guid("{BBA1DA79-FCD2-4937-9343-EC014031855D}");
		public static Guid Ac3ContainerIdentifier = new Guid("{C3C0D973-7408-48DC-B841-108579C59401}");
		public static Guid WaveContainerIdentifier = new Guid("{A92AEDFA-0E96-466A-A9AE-F16DC560B1AC}");
		public static Guid DirectShowContainerIdentifier = new Guid("{53C2BA0C-190C-420A-880E-4603DD945FF7}");

		public static Guid AutoContainerIdentifier = new Guid("{F6BEFE40-A804-432F-AF89-38BF6078BA75}");
		/// <summary>
		/// Holds the same Guid value as ManzanitaContainerWriterIdentifier, so a value comparison
		/// cannot tell the two apart; changing either one separates them.
		/// </summary>
		public static Guid TransportStreamContainerIdentifier = new Guid("{AEAEAEC5-F9FF-469C-AED9-A297E23224EE}");
		public static Guid Mpeg2ElementaryContainerIdentifier = new Guid("{FAC44DD2-154E-4BB2-95A3-8AFED7FB2AB8}");
		public static Guid SameAsSourceContainerIdentifier = new Guid("{F57DEFD6-BD33-42CF-A125-C6745C83D060}");

		/// <summary>
		/// Container identifiers for subtitle and caption file formats. The MCC field is spelled
		/// MCCContainerIdentifier here but MccContainerWriterIdentifier in the writer region, so
		/// search both spellings when renaming.
		/// </summary>
		public static Guid C890ContainerIdentifier = new Guid("{816410B3-EF24-49C6-B44D-943D656F4378}");
		public static Guid PacContainerIdentifier = new Guid("{CBCD9B7A-ABB3-4969-A2A1-01B2FB4CD296}");
		public static Guid SccContainerIdentifier = new Guid("{0E33B81F-974F-4FEB-B75B-BD113564FD40}");
		public static Guid SrtContainerIdentifier = new Guid("{D6521B76-1D6D-4D0C-8A29-1B3EE6264597}");
		public static Guid StlContainerIdentifier = new Guid("{BDB81706-34C0-4D59-BD20-FFEB6B58186A}");
		public static Guid TtmlContainerIdentifier = new Guid("{6B407331-6CD1-48F9-B1FE-77E14F5FFBB5}");
		public static Guid WebVttContainerIdentifier = new Guid("{D98C68E6-7DC3-4D77-A83A-F2FECC6F44AC}");
		public static Guid LambdaCapContainerIdentifier = new Guid("{3CCD8A5E-9F9B-471B-9F6B-361920FFF29C}");
		public static Guid SpruceContainerIdentifier = new Guid("{D5226CE3-4E03-42BA-8CB1-112217F1CDB2}");
		public static Guid MCCContainerIdentifier = new Guid("{178B9FDA-08D5-4B14-97A1-304CCCDB6338}");
		public static Guid VideoContainerIdentifier = new Guid("{7FEC4B8E-1A00-462A-B451-BB6B6BD52BB5}");
		#endregion

		#region Writer Writer (sic.) Identifiers

		/// <summary>
		/// Writer identifiers, matched by value against Output.Writer.Identifier. Only some formats
		/// have a writer entry, and no writer Guid here equals the container Guid of the same
		/// format.
		/// </summary>
		public static Guid Mpeg4ContainerWriterIdentifier = new Guid("{18911BD2-E1BC-41F7-BCF2-6BE042CF88DD}");
		public static Guid ManzanitaContainerWriterIdentifier = new Guid("{AEAEAEC5-F9FF-469C-AED9-A297E23224EE}");
		public static Guid TifoContainerWriterIdentifier = new Guid("{FCD29C86-4A3B-4AB4-9C75-7C410AEEA32A}");
		public static Guid SyntacticContainerWriterIdentifier = new Guid("{BE9C3EA2-EF65-4671-8F37-2CB32339E219}");
		public static Guid SccContainerWriterIdentifier = new Guid("{5E7A0A4A-CCA5-4E24-A943-CB2944EA9454}");
		/// <summary>
		/// This and MovContainerWriterIdentifier are the only two writers whose font parameters
		/// SubtitleValidationRules checks for cloud use.
		/// </summary>
		public static Guid DvbSubContainerWriterIdentifier = new Guid("{993DC5E6-E45A-41E0-A128-1583ACF8002A}");
		public static Guid MccContainerWriterIdentifier = new Guid("{8802E4D8-1537-4233-9BD4-61EE2FA7D44F}");
		public static Guid MovContainerWriterIdentifier = new Guid("{22789C7B-13F1-4EE7-80F3-DD8D81C2A488}");
		public static Guid SameAsSourceContainerWriterIdentifier = new Guid("{23C6E5EB-F827-4382-99C2-5FF73BD1D27E}");
		//	URN identifier for the SRT output encoder.
		public static Guid SrtContainerWriterIdentifier = new Guid("{1AB6A12A-A13D-4B4B-98C8-B2C636E9B6D9}");
		//	URN identifier for the TTML output encoder.
		public static Guid TtmlContainerWriterIdentifier = new Guid("{6BBA9D67-C73D-4BAD-A234-AB62E39C20BE}");
		//	URN identifier for the WebVTT output encoder.
		public static Guid VttContainerWriterIdentifier = new Guid("{268F075A-1FD6-41BE-8377-21593482500E}");
		public static Guid SpruceContainerWriterIdentifier = new Guid("{A7530A59-4F26-4E77-BC64-18E8E480F351}");
		#endregion

		#region Writer Reader (sic.) Identifiers

		/// <summary>
		/// Reader identifiers. Each one differs from the container and writer Guids for the same
		/// format, so pick the region that matches the role being compared.
		/// </summary>
		public static Guid TifoContainerReaderIdentifier = new Guid("{FAE6C8E5-0E3E-43EA-B0B1-6130D2C5D2E6}");
		public static Guid MovContainerReaderIdentifier = new Guid("{1D8F5E41-47D3-47E7-92F6-F44A816FF865}");
		public static Guid Mpeg4ContainerReaderIdentifier = new Guid("{1D8BF392-4CFC-4CF4-B56A-27ADDEEC67CD}");
		public static Guid Mpeg2ProgramContainerReaderIdentifier = new Guid("{DD05101A-ADC3-4F55-AF0C-90274404307C}");
		public static Guid Mpeg2TransportContainerReaderIdentifier = new Guid("{EE7C479E-1020-4AE5-AA7D-AA051F5B4725}");
		public static Guid GxfContainerReaderIdentifier = new Guid("{EAC1E42C-C712-4DF1-B8E6-AEBABEFB7CA0}");
		public static Guid LxfContainerReaderIdentifier = new Guid("{465C8721-FADA-458B-A54A-DE16E269896F}");
		public static Guid MxfOp1aContainerReaderIdentifier = new Guid("{669D9C74-FFB4-4CDD-88DB-D0333AECDD79}");
		public static Guid MxfOpAtomContainerReaderIdentifier = new Guid("{BBB01B20-0640-49CA-B529-14451BB93724}");
		public static Guid MxfAs02ContainerReaderIdentifier = new Guid("{49E68081-6644-49A5-917C-B8B9D135103C}");
		public static Guid AviContainerReaderIdentifier = new Guid("{9B988AD6-D4C7-497C-BF26-A8C47FACB4DA}");
		public static Guid Y4mContainerReaderIdentifier = new Guid("{4F53A5D1-D67E-488B-A3EF-3CBE0C397DD3}");
		public static Guid DvContainerReaderIdentifier = new Guid("{C70B6DA5-E0E5-4A6B-BFE5-37D691FBBDD2}");
		public static Guid Ac3ContainerReaderIdentifier = new Guid("{531DB756-2DEB-4A4D-8A42-39751ED070AF}");
		public static Guid WaveContainerReaderIdentifier = new Guid("{C1A41F80-2730-4024-8D7E-8418E123979B}");
		public static Guid DirectShowContainerReaderIdentifier = new Guid("{A244FD1A-7215-41B9-9293-6C9A69F5E555}");
		public static Guid Mpeg2ElementaryContainerReaderIdentifier = new Guid("{5B767A90-47A9-4D63-8CC6-1310DF86CEED}");
		public static Guid PacContainerReaderIdentifier = new Guid("{6E7DDFE4-0556-46B3-899B-06708370711B}");
		public static Guid C890ContainerReaderIdentifier = new Guid("{B8B6B157-C314-4AA7-A2CE-56290E0087B0}");
		public static Guid SccContainerReaderIdentifier = new Guid("{FFAD8D28-F9B1-4C68-B806-BFADDEF637FE}");
		public static Guid SrtContainerReaderIdentifier = new Guid("{8B59E309-B006-417D-A823-BAAF2631F58C}");
		public static Guid StlContainerReaderIdentifier = new Guid("{C164C27C-8A97-45D2-B595-F399D8BA034F}");
		public static Guid TtmlContainerReaderIdentifier = new Guid("{E9F6043F-53A9-4809-96B4-4A485EA340A5}");
		public static Guid WebVttContainerReaderIdentifier = new Guid("{A363E372-F2FE-4DA0-BFE4-95A19919C81C}");
		public static Guid LambdaCapContainerReaderIdentifier = new Guid("{A29C1C90-5441-4B3D-B6F1-7E325A1C92E6}");
		public static Guid MCCContainerReaderIdentifier = new Guid("{AD732197-160F-4373-9EBB-4C548099DEC2}");
		public static Guid AutoContainerReaderIdentifier = new Guid("{56166FD6-3F42-4AC7-AAD8-CDF6CB6B687C}");
		public static Guid VideoContainerReaderIdentifier = new Guid("{7D3DE04B-B4CB-4A12-B7E4-490F3522FDA2}");
		#endregion
		#region Well-known Real-time Metric Predefined URNs

		/// <summary>
		/// These first three are written without braces. The Guid string constructor accepts both
		/// forms and yields the same value, so the mix has no effect on comparisons.
		/// </summary>
		public static Guid FramesPerSecondMetric = new Guid("54419C80-A4BF-42AF-AA80-6B33478CA2C2");
		public static Guid PercentCompleteMetric = new Guid("557EF335-5378-4957-8F82-FFF4FBED113D");
		public static Guid PsnrMetric = new Guid("250EEF79-4E4D-4A1D-A671-5B3343AEA790");
		/// <summary>
		/// The eight VideoStream Guids differ only in their second group, which runs 0001 to 0008
		/// in step with the name. The other groups are identical, so only a whole-Guid comparison
		/// tells them apart.
		/// </summary>
		public static Guid VideoStream1 = new Guid("{8B29B973-0001-4E43-8778-93688B58D895}");
		public static Guid VideoStream2 = new Guid("{8B29B973-0002-4E43-8778-93688B58D895}");
		public static Guid VideoStream3 = new Guid("{8B29B973-0003-4E43-8778-93688B58D895}");
		public static Guid VideoStream4 = new Guid("{8B29B973-0004-4E43-8778-93688B58D895}");
		public static Guid VideoStream5 = new Guid("{8B29B973-0005-4E43-8778-93688B58D895}");
		public static Guid VideoStream6 = new Guid("{8B29B973-0006-4E43-8778-93688B58D895}");
		public static Guid VideoStream7 = new Guid("{8B29B973-0007-4E43-8778-93688B58D895}");
		public static Guid VideoStream8 = new Guid("{8B29B973-0008-4E43-8778-93688B58D895}");
		/// <summary>
		/// AudioStreamX, SubtitleStreamX, AudioStreams and AudioChannelX have 0000 as their second
		/// group. Each is a single fixed value, and nothing in this class derives numbered variants
		/// from them.
		/// </summary>
		public static Guid AudioStreamX = new Guid("{D5C72D36-0000-4E43-9FA7-9CA60CBB6C99}");
		public static Guid SubtitleStreamX = new Guid("{CF0E6467-0000-418D-BEF8-0F38CFE96219}");
		public static Guid DefaultVideoStream = new Guid("{BCEFE25A-0001-49D8-B66D-B6DDCB666B10}");
		public static Guid AudioStreams = new Guid("{7E2C001D-0000-40E8-A75E-A78135A8CB15}");
		public static Guid AudioChannelX = new Guid("{7F36325D-0000-4650-8EA5-00193FF44820}");

		public static Guid ProcessorMetric = new Guid("{C66A25EE-1E97-425C-9999-D2E85657AFF7}");
		public static Guid RunAs32BitProcess = new Guid("{9B71F48F-1105-468D-BE51-BC9A64CCE33D}");
		#endregion
		#region Well-known Video Processing Encoder and Conform Category Identifiers

		/// <summary>
		/// Category and conform identifiers. Like the others they carry no behavior here and only
		/// matter where code compares a received Guid with them.
		/// </summary>
		public static Guid SubtitleTranscoderIdentifier = new Guid("{8BB16BCC-463D-44E1-B120-01195DD818D1}");
		//	URN identifier for the conform category.
		public static Guid ConformCategoryIdentifier = new Guid("{340DCB9B-A551-4DAB-858C-2AF2998AA49E}");
		/// <summary>
		/// Conform writers have their own Guids, distinct from SccContainerWriterIdentifier and
		/// MccContainerWriterIdentifier, so a check for the plain SCC or MCC writer does not match
		/// the conform variant.
		/// </summary>
		public static Guid ConformSccContainerWriterIdentifier = new Guid("{E2259FDC-AEFC-4F93-BB97-87BCD0B7106C}");
		public static Guid ConformMccContainerWriterIdentifier = new Guid("{B585C973-124E-4F33-9161-AE1330E99C61}");
		public static Guid ConformImscContainerWriterIdentifier = new Guid("{F71C2596-7AC3-4396-80BD-48AEC325317D}");
		#endregion

	}
}
