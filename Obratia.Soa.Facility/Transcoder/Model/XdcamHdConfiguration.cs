/*
 * Builds the encoder settings for XDCAM-style MPEG-2 output and then creates and starts a
 * configured MPEG-2 compressor. The constructor reads the codec's parameters to pick one of three
 * profile groups plus optional GOP, performance and closed-GOP overrides. It hands the chosen
 * profile to the matching Configure method, which fills in the profile's dimensions, bit rate,
 * rate type, frame rate and frame type. It then derives the final encoder settings and writes the
 * output geometry back through its ref arguments. CreateCompressor later pushes every field that
 * holds a value into the compressor, starts it, and copies its output properties onto each output
 * stream.
 */
using System;
using System.Collections.Generic;
using Obratia.Soa.Vocabulary;
using static Obratia.Soa.Facility.Transcoder.Capability;
using Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder.Model
{
  public class XdcamHdConfiguration : VideoTranscoderConfiguration
  {
    /// <summary>
    /// Nullable settings stay null until assigned. CreateCompressor forwards only the ones that
    /// hold a value, so a null field is never sent to the compressor.
    /// </summary>
    private int? windowSize;
    private int? subWindowSize;
    private GopConfiguration? closedGopInterval;
    /// <summary>
    /// Holds megabits per second while the Configure methods run. The constructor then converts it
    /// to bits per second, so 35 becomes 35,000,000.
    /// </summary>
    private int? bitRate;
    private int? averageBitRate;
    private bool? isCbr;
    private int? videoType;
    /// <summary>
    /// Starts at 16 and keeps that value unless the codec supplies a VideoPerformanceSetting
    /// parameter.
    /// </summary>
    private int? videoPerformanceSetting = 16;
    private int? motionEstimationFactor;
    private bool? mpegClosedGop;
    private Mpeg2Profile? profile;
    private Mpeg2Level? level;
    private Mpeg2Chroma? chroma;
    private IntraDCPrecision? intraDCPrecision;
    /// <summary>
    /// The numeric value of the chosen profile enum, later used as the compressor's output format.
    /// </summary>
    private uint? videoFormat;
    private bool? startWithIFrame;    
    /// <summary>
    /// The profile* fields, rateType and frameType are written only by the Configure methods and
    /// read back by the constructor. They stay at 0 or null if the profile value matches no case.
    /// </summary>
    private int profileWidth;
    private int profileHeight;
    private double? profileFrameRate;
    private string rateType;
    private char? frameType;

    /// <summary>
    /// Every ref argument is an output and is overwritten: width, height, frameRate, aspectRatio
    /// and interlaceMode. Incoming values are never read, and settings come from codec.Parameters
    /// rather than from the parameters argument. It throws when no XDCAM profile is found. All
    /// field setup depends on the Configure call that runs first, because the later steps read
    /// profileWidth, profileFrameRate, frameType, rateType and bitRate.
    /// </summary>
    public XdcamHdConfiguration(
        IEnumerable<Parameter> parameters, 
        IEnumerable<Filter> filters, 
        IEnumerable<AssembleFilter> assembleFilters, 
        IEnumerable<ParameterSetCollection> parameterSetCollections, 
        Codec codec,
        ref int width,
        ref int height,
        ref double? frameRate,
        ref AspectRatio aspectRatio,
        ref FrameType interlaceMode)
      : base(parameters,filters, assembleFilters, parameterSetCollections, null)
    {
      // The three formatted values are tracked separately. A later profile parameter changes
      // profileGroup but leaves earlier parsed values in place.
      XDCamProfileGroup profileGroup = XDCamProfileGroup.Unspecified;
      XdcamHd420ProfilesFormatted xdcamHd420ProfilesFormatted = XdcamHd420ProfilesFormatted.NotDefined;
      XdcamHd422ProfilesFormatted xdcamHd422ProfilesFormatted = XdcamHd422ProfilesFormatted.NotDefined;
      XdcamExProfilesFormatted xdcamExProfilesFormatted = XdcamExProfilesFormatted.NotDefined;

      foreach (Parameter param in codec.Parameters)
      {
        if(param.Identifier == Vocabulary.XdcamHd420VideoProfile)
        {
          // map the Vocabulary extended profiles in case we have a legacy one form an old pipeline config
          profileGroup = XDCamProfileGroup.XDCamHD420Profiles;
          // A zero result is treated as no match. The value is then parsed again as the legacy
          // enum and its number reused as the formatted enum, so both enum spellings select the
          // same profile.
          xdcamHd420ProfilesFormatted = EnumUtils.Parse<XdcamHd420ProfilesFormatted>(param);
          if ((ulong)xdcamHd420ProfilesFormatted == 0)
          {
            xdcamHd420ProfilesFormatted = (Capability.XdcamHd420ProfilesFormatted)EnumUtils.Parse<Capability.XdcamHd420Profiles>(param);
          }
          // Chroma is fixed by the group: the HD420 and EX groups are 4:2:0, and the HD422 groups
          // are 4:2:2. It later decides the MPEG-2 profile and UncompressedFormat.
          this.chroma = Mpeg2Chroma.Chroma420;          
        }
        else if(param.Identifier == Vocabulary.XdcamHd422VideoProfile)
        {
          // map the Vocabulary extended profiles in case we have a legacy one form an old pipeline config
          profileGroup = XDCamProfileGroup.XDCamHD422Profiles;
          xdcamHd422ProfilesFormatted = EnumUtils.Parse<XdcamHd422ProfilesFormatted>(param);
          if ((ulong)xdcamHd422ProfilesFormatted == 0)
          {
            xdcamHd422ProfilesFormatted = (Capability.XdcamHd422ProfilesFormatted)EnumUtils.Parse<Capability.XdcamHd422Profiles>(param);
          }
          this.chroma = Mpeg2Chroma.Chroma422;
        }
        else if (param.Identifier == Vocabulary.XdcamExVideoProfile)
        {
          // map the Vocabulary extended profiles in case we have a legacy one form an old pipeline config
          profileGroup = XDCamProfileGroup.XDCamEXProfiles;
          xdcamExProfilesFormatted = EnumUtils.Parse<XdcamExProfilesFormatted>(param);
          if ((ulong)xdcamExProfilesFormatted == 0)
          {
            xdcamExProfilesFormatted = (Capability.XdcamExProfilesFormatted)EnumUtils.Parse<Capability.XdcamExProfiles>(param);
          }
          this.chroma = Mpeg2Chroma.Chroma420;
        }
        else if (param.Identifier == Vocabulary.XdcamHd422FrenchShimVideoProfile)
        {
          profileGroup = XDCamProfileGroup.XDCamHD422Profiles;
          // The shim profile has no legacy fallback. Its parsed value is cast straight into the
          // HD422 formatted enum and handled by the HD422 configuration.
          xdcamHd422ProfilesFormatted = (XdcamHd422ProfilesFormatted)EnumUtils.Parse<XdcamHd422FrenchShimProfilesFormatted>(param);
          this.chroma = Mpeg2Chroma.Chroma422;
        }

        else if (param.Identifier == Vocabulary.GopStructure)
        {
          // Only window and sub-window sizes are read from the GOP structure; other properties are
          // ignored. If either one is missing, both are replaced by defaults further down.
          Complex gop = param.Value as Complex;
          foreach (Property p in gop.Properties)
          {
            if (p.Identifier == Vocabulary.GopWindowSize) this.windowSize = (int)p.Value;
            if (p.Identifier == Vocabulary.GopSubWindowSize) this.subWindowSize = (int)p.Value;
          }
        }

        else if (param.Identifier == Vocabulary.VideoPerformanceSetting)
        {
          this.videoPerformanceSetting = (int)param.Value;
        }
        else if (param.Identifier == Vocabulary.MpegClosedGop)
        {
          this.mpegClosedGop = (bool)param.Value;
        }
      }
      // Throws unless a profile parameter set a group and at least one of the three parsed profile
      // values is nonzero.
      if (profileGroup == XDCamProfileGroup.Unspecified || ((ulong)xdcamHd422ProfilesFormatted == 0
            && (ulong)xdcamHd420ProfilesFormatted == 0
            && (ulong)xdcamExProfilesFormatted == 0))
      {
        throw new Exception("Error configuring XDCAM Transcoder - XDCAM Profile has not be specified.");
      }
      // Only the three groups can reach this switch because Unspecified has already thrown. The
      // default branch therefore does nothing.
      switch (profileGroup)
      {
        case XDCamProfileGroup.XDCamHD422Profiles:
          ConfigureXDCamHD422Profile(xdcamHd422ProfilesFormatted);
          break;
        case XDCamProfileGroup.XDCamHD420Profiles:
          ConfigureXDCamHD420Profile(xdcamHd420ProfilesFormatted);
          break;
        case XDCamProfileGroup.XDCamEXProfiles:
          ConfigureXDCamEXProfile(xdcamExProfilesFormatted);
          break;
        default:

          break;

      }


      // The output size comes entirely from the profile. For example, any HD420 profile yields
      // 1440x1080.
      width = this.profileWidth;
      height = this.profileHeight;
      // Any frameType other than 'p', including null from an unmatched profile, is reported as
      // interlaced with the upper field first.
      if (this.frameType == 'p') interlaceMode = FrameType.Progressive;
      else interlaceMode = FrameType.InterlacedUpperFieldFirst;

      // The profile rate is nominal, and for interlaced profiles it counts fields. 60i becomes
      // 29.97 frames per second, 60p becomes 59.94, 50i becomes 25, 30 becomes 29.97 and 24
      // becomes 23.976. Other values such as 25p or 50p pass through unchanged.
      if (this.profileFrameRate == 60.0f)
      {
        if(interlaceMode != FrameType.Progressive) frameRate = 29.97d;
        else frameRate = 59.94d;
      }
      else if(this.profileFrameRate == 50.0f && interlaceMode != FrameType.Progressive) frameRate = 25.0d;
      else if (this.profileFrameRate == 30.0f) frameRate = 29.97d;
      else if (this.profileFrameRate == 24.0f) frameRate = 23.976d;
      else frameRate = this.profileFrameRate;
      

      aspectRatio = Capability.AspectRatio.OutputAspectRatio16x9;
			
			// Only the exact string "CBR" gives constant bit rate. A VBR profile or a null
			// rateType gives false.
			this.isCbr = this.rateType == "CBR" ? true : false;
			
			if(this.bitRate.HasValue) 
			{
        this.bitRate = this.bitRate * 1000 * 1000;
			}

      // The 18 Mbps VBR profiles are encoded at 17.5 Mbps instead, so 18,000,000 becomes
      // 17,500,000.
      if (this.bitRate == 18 * 1000 * 1000)
      { // average is usually 17.5
        this.bitRate = (int)(17.5 * 1000 * 1000);
      }

      // For VBR the average is three quarters of the peak, rounded. A 35 Mbps profile gets
      // 26,250,000 and the reduced 18 Mbps profile gets 13,125,000. CBR leaves averageBitRate
      // null, so it is never sent to the compressor.
      if (this.isCbr == false)
      {
        
        this.averageBitRate = 
          (int)(0.5 + this.bitRate * 0.75);
      }

      // Defaults apply unless both GOP sizes were supplied. The sub-window becomes 3, and the
      // window is 12 for 50, 25 or 23.976 fps and 15 otherwise. For example, 60i mapped to 29.97
      // gets 15, and 25p gets 12.
      if (!this.subWindowSize.HasValue || !this.windowSize.HasValue)
      {
        this.subWindowSize = 3;
        this.windowSize = frameRate == 50.0 || frameRate == 25.0 || frameRate == 23.976 ? 12 : (int)15;
      }

      this.closedGopInterval = GopConfiguration.OpenGOP;

      this.motionEstimationFactor = 100;
      
      this.level = Mpeg2Level.High;

      this.profile = Mpeg2Chroma.Chroma422 == this.chroma ? Mpeg2Profile.FourTwoTwo : Mpeg2Profile.Main;

			if (this.chroma == Mpeg2Chroma.Chroma422)
			{
				this.profile = Mpeg2Profile.FourTwoTwo;
			}
			else if (width == 1440)
			{
				this.profile = Mpeg2Profile.Main; // 4:2:0
				if (this.bitRate == 25 * 1000 * 1000)
				{
					this.level = Mpeg2Level.High1440;
				}
      }
      
      this.intraDCPrecision = IntraDCPrecision.Nine;

      this.startWithIFrame = false;

      this.videoType = 2;
    }
    
    /// <summary>
    /// Applies one HD420 profile. Every case is 1440x1080, and each case sets the bit rate in Mbps,
    /// the rate type, the nominal frame rate and 'i' or 'p'. An unmatched value leaves all of those
    /// except the size unset, which leaves bitRate null.
    /// </summary>
    public void ConfigureXDCamHD420Profile(XdcamHd420ProfilesFormatted profile)
    {
      this.videoFormat = (uint)profile;

      this.profileWidth = 1440;
      this.profileHeight = 1080;

      switch (profile)
      {
        // XDCAM 35
        case XdcamHd420ProfilesFormatted.XdcamHd420p35Mbps1440x1080at60iVbr: //XDCAM 35 Interlace vbr 1440x1080; // 60i 35/6s
          this.bitRate = 35; this.rateType = "VBR"; this.profileFrameRate = 60.0; this.frameType = 'i';
          break;
        case XdcamHd420ProfilesFormatted.XdcamHd420p35Mbps1440x1080at50iVbr: //XDCAM 35 Interlace vbr 1440x1080; // 50i 35/6s 
          this.bitRate = 35; this.rateType = "VBR"; this.profileFrameRate = 50.0; this.frameType = 'i';
          break;
        case XdcamHd420ProfilesFormatted.XdcamHd420p35Mbps1440x1080at30pVbr: //XDCAM 35 Progressive vbr 1440x1080; // 30p 35/6s
          this.bitRate = 35; this.rateType = "VBR"; this.profileFrameRate = 30.0; this.frameType = 'p';
          break;
        case XdcamHd420ProfilesFormatted.XdcamHd420p35Mbps1440x1080at25pVbr: //XDCAM 35 Progressive vbr 1440x1080; // 25p 35/6s
          this.bitRate = 35; this.rateType = "VBR"; this.profileFrameRate = 25.0; this.frameType = 'p';
          break;
        case XdcamHd420ProfilesFormatted.XdcamHd420p35Mbps1440x1080at24pVbr: //XDCAM 35 Progressive vbr 1440x1080; // 24p 35/6s
          this.bitRate = 35; this.rateType = "VBR"; this.profileFrameRate = 24.0; this.frameType = 'p';
          break;

        // XDCAM 25
        case XdcamHd420ProfilesFormatted.XdcamHd420p25Mbps1440x1080at60iCbr: //XDCAM 25 Interlace cbr 1440x1080; // 60i 25/4
          this.bitRate = 25; this.rateType = "CBR"; this.profileFrameRate = 60.0; this.frameType = 'i'; 
          break;
        case XdcamHd420ProfilesFormatted.XdcamHd420p25Mbps1440x1080at50iCbr: //XDCAM 25 Interlace cbr 1440x1080; // 50i 25/4s
          this.bitRate = 25; this.rateType = "CBR"; this.profileFrameRate = 50.0; this.frameType = 'i';
          break;
        case XdcamHd420ProfilesFormatted.XdcamHd420p25Mbps1440x1080at30pCbr: //XDCAM 25 Progressive cbr 1440x1080; // 30p 25/4s
          this.bitRate = 25;this.rateType = "CBR"; this.profileFrameRate = 30.0; this.frameType = 'p';
          break;
        case XdcamHd420ProfilesFormatted.XdcamHd420p25Mbps1440x1080at25pCbr: //XDCAM 25 Progressive cbr 1440x1080; // 25p 25/4
          this.bitRate = 25; this.rateType = "CBR"; this.profileFrameRate = 25.0; this.frameType = 'p';
          break;
        case XdcamHd420ProfilesFormatted.XdcamHd420p25Mbps1440x1080at24pCbr: //XDCAM 25 Progressive cbr 1440x1080; // 24p 25/4
          this.bitRate = 25; this.rateType = "CBR"; this.profileFrameRate = 24.0; this.frameType = 'p';
          break;

        // XDCAM HD
        case XdcamHd420ProfilesFormatted.XdcamHd420p18Mbps1440x1080at60iVbr: //XDCAM HD Interlace vbr 1440x1080; // 60i 18/4s
          this.bitRate = 18; this.rateType = "VBR"; this.profileFrameRate = 60.0; this.frameType = 'i';
          break;
        case XdcamHd420ProfilesFormatted.XdcamHd420p18Mbps1440x1080at50iVbr: //XDCAM HD Interlace vbr 1440x1080; // 50i 18/4s
          this.bitRate = 18; this.rateType = "VBR"; this.profileFrameRate = 50.0; this.frameType = 'i';
          break;
        case XdcamHd420ProfilesFormatted.XdcamHd420p18Mbps1440x1080at30pVbr: //XDCAM HD Progressive vbr 1440x1080; // 30p 18/4/2s
          this.bitRate = 18; this.rateType = "VBR"; this.profileFrameRate = 30.0; this.frameType = 'p';
          break;
        case XdcamHd420ProfilesFormatted.XdcamHd420p18Mbps1440x1080at25pVbr: //XDCAM HD Progressive vbr 1440x1080; // 25p 18/4/2s
          this.bitRate = 18; this.rateType = "VBR"; this.profileFrameRate = 25.0; this.frameType = 'p';
          break;
        case XdcamHd420ProfilesFormatted.XdcamHd420p18Mbps1440x1080at24pVbr: //XDCAM HD Progressive vbr 1440x1080; // 24p 18/4/2s
          this.bitRate = 18; this.rateType = "VBR"; this.profileFrameRate = 24.0; this.frameType = 'p';
          break;
        default:
          break;
      }

      // vbr-18 have an average bit rate of 17.5
    }

    /// <summary>
    /// Applies one HD422 profile. All cases use 50 Mbps CBR, and only the frame rate, scan type and
    /// size vary between 1920x1080 and 1280x720. An unmatched value leaves the size at 0.
    /// </summary>
    public void ConfigureXDCamHD422Profile(XdcamHd422ProfilesFormatted profile)
    {
      this.videoFormat = ((uint)profile);

      this.bitRate = 50;
      this.rateType = "CBR";

      switch (profile)
      {
        // Interlaced cases store the field rate (60), which the constructor turns into a 29.97
        // frame rate. That matches the 30i in the trailing comment.
        case XdcamHd422ProfilesFormatted.XdcamHd422p50Mbps1920x1080at60iCbr: //XDCAM HD422 Interlace cbr 1920x1080 30i
          this.profileFrameRate = 60.0;
          this.frameType = 'i';
          this.profileWidth = 1920;
          this.profileHeight = 1080;
          break;
        case XdcamHd422ProfilesFormatted.XdcamHd422p50Mbps1920x1080at50iCbr: //XDCAM HD422 Interlace cbr 1920x1080 25i 
          this.profileFrameRate = 50.0;
          this.frameType = 'i';
          this.profileWidth = 1920;
          this.profileHeight = 1080;
          break;
        case XdcamHd422ProfilesFormatted.XdcamHd422p50Mbps1920x1080at30pCbr: //XDCAM HD422 Progressive cbr 1920x1080 30p
          this.profileFrameRate = 30.0;
          this.frameType = 'p';
          this.profileWidth = 1920;
          this.profileHeight = 1080;
          break;
        case XdcamHd422ProfilesFormatted.XdcamHd422p50Mbps1920x1080at25pCbr: //XDCAM HD422 Progressive cbr 1920x1080 25p
          this.profileFrameRate = 25.0;
          this.frameType = 'p';
          this.profileWidth = 1920;
          this.profileHeight = 1080;
          break;
        case XdcamHd422ProfilesFormatted.XdcamHd422p50Mbps1920x1080at24pCbr: //XDCAM HD422 Progressive cbr 1920x1080 24p
          this.profileFrameRate = 24.0;
          this.frameType = 'p';
          this.profileWidth = 1920;
          this.profileHeight = 1080;
          break;

        // 1280x720 variants
        case XdcamHd422ProfilesFormatted.XdcamHd422p50Mbps1280x720at60pCbr: //XDCAM HD422 Progressive cbr 1280x720 60p
          this.profileFrameRate = 60.0;
          this.frameType = 'p';
          this.profileWidth = 1280;
          this.profileHeight = 720;
          break;
        case XdcamHd422ProfilesFormatted.XdcamHd422p50Mbps1280x720at50pCbr: //XDCAM HD422 Progressive cbr 1280x720 50p
          this.profileFrameRate = 50.0;
          this.frameType = 'p';
          this.profileWidth = 1280;
          this.profileHeight = 720;
          break;
        case XdcamHd422ProfilesFormatted.XdcamHd422p50Mbps1280x720at24pCbr: //XDCAM HD422 Progressive cbr 1280x720 24p
          this.profileFrameRate = 24.0;
          this.frameType = 'p';
          this.profileWidth = 1280;
          this.profileHeight = 720;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Applies one XDCAM EX profile. All cases use 35 Mbps VBR, so the constructor derives a
    /// 26,250,000 average. Only the frame rate, scan type and size vary.
    /// </summary>
    public void ConfigureXDCamEXProfile(XdcamExProfilesFormatted profile)
    {
      this.videoFormat = (uint)profile;

      this.bitRate = 35;
      this.rateType = "VBR";

      switch (profile)
      {
        case XdcamExProfilesFormatted.XdcamEx35Mbps1920x1080at60iVbr: //XDCAM EX 35 Interlace vbr 1920x1080 30i
          this.profileFrameRate = 60.0;
          this.frameType = 'i';
          this.profileWidth = 1920;
          this.profileHeight = 1080;
          break;
        case XdcamExProfilesFormatted.XdcamEx35Mbps1920x1080at50iVbr: //XDCAM EX 35 Interlace vbr 1920x1080 25i 
          this.profileFrameRate = 50.0;
          this.frameType = 'i';
          this.profileWidth = 1920;
          this.profileHeight = 1080;
          break;
        case XdcamExProfilesFormatted.XdcamEx35Mbps1920x1080at30pVbr: //XDCAM EX 35 Progressive vbr 1920x1080 30p
          this.profileFrameRate = 30.0;
          this.frameType = 'p';
          this.profileWidth = 1920;
          this.profileHeight = 1080;
          break;
        case XdcamExProfilesFormatted.XdcamEx35Mbps1920x1080at25pVbr: //XDCAM EX 35 Progressive vbr 1920x1080 25p
          this.profileFrameRate = 25.0;
          this.frameType = 'p';
          this.profileWidth = 1920;
          this.profileHeight = 1080;
          break;
        case XdcamExProfilesFormatted.XdcamEx35Mbps1920x1080at24pVbr: //XDCAM EX 35 Progressive vbr 1920x1080 24p
          this.profileFrameRate = 24.0;
          this.frameType = 'p';
          this.profileWidth = 1920;
          this.profileHeight = 1080;
          break;

        // 1280x720 variants
        case XdcamExProfilesFormatted.XdcamEx35Mbps1280x720at60pVbr: //XDCAM EX 35 Progressive vbr 1280x720 60p
          this.profileFrameRate = 60.0;
          this.frameType = 'p';
          this.profileWidth = 1280;
          this.profileHeight = 720;
          break;
        case XdcamExProfilesFormatted.XdcamEx35Mbps1280x720at50pVbr: //XDCAM EX 35 Progressive vbr 1280x720 50p
          this.profileFrameRate = 50.0;
          this.frameType = 'p';
          this.profileWidth = 1280;
          this.profileHeight = 720;
          break;
        case XdcamExProfilesFormatted.XdcamEx35Mbps1280x720at30pVbr: //XDCAM EX 35 Progressive vbr 1280x720 30p
          this.profileFrameRate = 30.0;
          this.frameType = 'p';
          this.profileWidth = 1280;
          this.profileHeight = 720;
          break;
        case XdcamExProfilesFormatted.XdcamEx35Mbps1280x720at25pVbr: //XDCAM EX 35 Progressive vbr 1280x720 25p
          this.profileFrameRate = 25.0;
          this.frameType = 'p';
          this.profileWidth = 1280;
          this.profileHeight = 720;
          break;
        case XdcamExProfilesFormatted.XdcamEx35Mbps1280x720at24pVbr: //XDCAM EX 35 Progressive vbr 1280x720 24p
          this.profileFrameRate = 24.0;
          this.frameType = 'p';
          this.profileWidth = 1280;
          this.profileHeight = 720;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Creates the MPEG-2 compressor, applies every configured setting, and starts it. It returns
    /// null when Begin fails without details and throws when failure details exist, so callers must
    /// handle both. On success, each output stream receives the compressor's output properties.
    /// </summary>
    public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Obratia.Soa.Vocabulary.Stream, Obratia.Soa.Facility.Transcoder.Model.StreamModel> outputStreams, CVariant vplStream)
    { 
      CVideoCompressor compressor = (CVideoCompressor)CVideoCompressorInventory.CreateInstance(FilterType.MainConceptMpeg2Compressor);

      compressor.SetInputProperties(converterDestProperties);

      // N and M carry the GOP window and sub-window sizes. After construction both are always set,
      // either from the GOP parameter or from the defaults.
      if (windowSize != null)
      {
        compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.N, windowSize.Value);
      }

      if (subWindowSize != null)
      {
        compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.M, subWindowSize.Value);
      }
      
      if (closedGopInterval != null)
      {
        compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.ClosedGopInterval, (int)closedGopInterval.Value);
      }
      
      if (videoType != null)
      {
        compressor.SetProperty(CodeBookProperty.MainConceptH264Compressor.VideoType, videoType.Value);
      }

      if (startWithIFrame != null)
      {
        compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.StartWithIFrame, startWithIFrame.Value ? 1 : 0);
      }

      if (motionEstimationFactor != null)
      {
        compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.MotionEstimationFactor, motionEstimationFactor.Value);
      }

      if(videoPerformanceSetting != null)
      {
        compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.PerformanceLevel, videoPerformanceSetting.Value);
      }

	  // The compressor's property has the opposite sense, so true in mpegClosedGop is sent as
	  // false.
	  if(mpegClosedGop != null)
	  {
		  // Controlled by a negative property
		  compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.ClosedGop, !mpegClosedGop.Value);
	  }

      if (profile != null)
      {
        compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.Profile, (int)profile.Value);
      }

      if (level != null)
      {
        compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.Level, (int)level.Value);
      }

      if (chroma != null)
      {
        compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.Chroma, (int)chroma.Value);
      }

      if (intraDCPrecision != null)
      {
        compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.IntraDCPrecision, (int)intraDCPrecision.Value);
      }

      if (bitRate != null)
      {
        // bitRate is already in bits per second here, and it is widened to long for this property.
        compressor.SetProperty(CodeBookProperty.VideoCompressor.BitRate, (long)bitRate.Value);
      }

      if(isCbr != null)
      {
        // 1 selects constant bit rate and 0 variable. averageBitRate is only set in the variable
        // case.
        compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.BitrateMode, isCbr == true ? 1 : 0);
      }
      
      if (averageBitRate != null)
      {
        compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.AverageBitrate, averageBitRate.Value);
      }
      
      // The fallback to the generic XDCAM format applies only if no Configure method has run.
      // Constructing the object normally always sets videoFormat.
      if(videoFormat == null)
      {
        videoFormat = VideoFormat.XDCAM;
      }
      
      if (vplStream != null)
        compressor.SetProperty(CodeBookProperty.H264FanOutCompressor.Stream, vplStream);      

      string configDll = "mc_config_mp2v.dll";
      string encoderDll = "mc_enc_mp2v.dll";

      // The encoder and configuration libraries are named by file name, so they must be loadable
      // when Begin runs.
      compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.EncoderDll, encoderDll);
      compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.ConfigDll, configDll);

      // The output format must be set before Begin, because Begin starts the compressor with the
      // settings already applied.
      compressor.SetOutputFormat(videoFormat.Value);

      Result result = compressor.Begin();
      if (result.Failed())
      {
        Console.WriteLine("ERROR! XdcamHdConfiguration::CreateCompressor() - compressor.Begin() failed!\n");
        if(!String.IsNullOrEmpty(result.GetDetails()))
        {
          throw new Exception(result.GetDetails());
        }
        return null;
      }

      // GetOutputProperties is called once per stream, so every output stream gets the same
      // compressor output description.
      foreach (KeyValuePair<Obratia.Soa.Vocabulary.Stream, Obratia.Soa.Facility.Transcoder.Model.StreamModel> outStreamObj in outputStreams)
      {
        outStreamObj.Value.Properties = compressor.GetOutputProperties();
      }

      return compressor;
    }
    /// <summary>
    /// The raw input format the compressor expects. 4:2:0 profiles need planar 4:2:0 YUV, and all
    /// other chroma values, including null, fall back to planar 4:2:2.
    /// </summary>
    public override uint UncompressedFormat
    {
      get { return chroma == Mpeg2Chroma.Chroma420 ? VideoFormat.Planar420YUV : VideoFormat.Planar422YUV; }
    }
  }
}
