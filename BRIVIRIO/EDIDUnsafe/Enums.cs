/*
 * Declares the value sets used to describe display identification data. Plain enums give each
 * encoded field value a name, so one member stands for one value. The [System.Flags] enums give
 * each member its own bit, so several members can be combined with | and tested with HasFlag. No
 * enum here has any behaviour of its own, and SignalLevelStandard gives each of its values a
 * second name.
 */
namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// Members are consecutive indexes 0 to 16 rather than bit masks, so a variable of this type
    /// holds one timing; a set of timings needs a collection.
    /// </summary>
    public enum EstablisedTiming
    {
        Resolution720x400_70 = 0,
        Resolution720x400_88Hz = 1,
        Resolution640x480_60Hz = 2,
        Resolution640x480_67Hz = 3,
        Resolution640x480_72Hz = 4,
        Resolution640x480_75Hz = 5,
        Resolution800x600_56Hz = 6,
        Resolution800x600_60Hz = 7,
        Resolution800x600_72Hz = 8,
        Resolution800x600_75Hz = 9,
        Resolution832x624_75Hz = 10,
        Resolution1024x768_87Hz = 11,
        Resolution1024x768_60Hz = 12,
        Resolution1024x768_70Hz = 13,
        Resolution1024x768_75Hz = 14,
        Resolution1280x1024_75Hz = 15,
        Resolution1152x870_75Hz = 16,
    }


    /// <summary>
    /// Members occupy bits 0 to 5, so a combined value is a plain sum; for example DC36 | DC30 is 4
    /// + 8 = 12, and HasFlag(DC30) on it is true.
    /// </summary>
    [System.Flags]
    public enum HDMI14bVendorSupport
    {
        None = 0,
        AI = 1 << 0,
        DC48 = 1 << 1,
        DC36 = 1 << 2,
        DC30 = 1 << 3,
        DCYcbCr444 = 1 << 4,
        DVIDual = 1 << 5
    }

    [System.Flags]
    public enum HDMI14bVendorFieldsPresent
    {
        None = 0,
        Latency = 1 << 0,
        InterraceLatency = 1 << 1,
        HdmiVideo = 1 << 2,
    }

    [System.Flags]
    public enum HDMIForumDeepColorSupports
    {
        None = 0,
        DC_30bit_420 = 1 << 0,
        DC_36bit_420 = 1 << 1,
        DC_48bit_420 = 1 << 2,
    }

    [System.Flags]
    public enum HDMIForumAdditonalParameter
    {
        None = 0,
        FAPAStartLocation = 1 << 0,
        ALLM = 1 << 1,
        FVA = 1 << 2,
        CNMVRR = 1 << 3,
        CinemaVRR = 1 << 4,
        Mdelta = 1 << 5
    }

    /// <summary>
    /// Bit 5 (value 32) has no member, and Flags formatting prints the whole value as a number when
    /// any set bit has no name; for example 32 | SCDCPresent gives "160".
    /// </summary>
    [System.Flags]
    public enum HDMIForumSixByteSupports
    {
        None = 0,
        _3D_OSD_Disparity = 1 << 0,
        DualView = 1 << 1,
        IndependentView = 1 << 2,
        LTE340McscScramble = 1 << 3,
        CCBPCI = 1 << 4,
        RRCapabled = 1 << 6,
        SCDCPresent = 1 << 7,
    }


    /// <summary>
    /// CTA data block tag codes as written on the wire (7 = use extended tag)
    /// </summary>
    public enum DataBlockTag : byte
    {
        /// <summary>
        /// Extended tag code of the HDR Static Metadata data block
        /// </summary>
        EXTENDED_6 = 6,
    }

    /// <summary>
    /// Codes run 0x00 to 0x06 with no gaps, so a raw code casts straight to a member.
    /// </summary>
    public enum ExtensionCode
    {
        VideoCapability = 0x00,
        VendorSpecificVideoData = 0x01,
        Colorimetry = 0x02,
        YCbCr420VideoData = 0x03,
        YCbCr420Capability = 0x04,
        HDRStaticMetadata = 0x05,
        Reserved = 0x06,

    }

    /// <summary>
    /// The sixteen values 0x0 to 0xF fill a four-bit range completely, so any four-bit input casts
    /// to a named member.
    /// </summary>
    public enum _3DDetail
    {
        All = 0x00,
        HorizontalAll = 0x01,
        HorizontalNotInUsed1 = 0x02,
        HorizontalNotInUsed2 = 0x03,
        HorizontalNotInUsed3 = 0x04,
        HorizontalNotInUsed4 = 0x05,
        QuincunxAll = 0x06,
        QuincunxODDOrLeftAndODDOrRight = 0x07,
        QuincunxODDOrLeftAndEvenOrRight = 0x08,
        QuincunxEvenOrLeftAndODDOrRight = 0x09,
        QuincunxEvenOrLeftAndEvenOrRight = 0x0A,
        Reserved1 = 0x0B,
        Reserved2 = 0x0C,
        Reserved3 = 0x0D,
        Reserved4 = 0x0E,
        Reserved5 = 0x0F
    }

    /// <summary>
    /// Members are positions, not masks; for 0 to 5, 1 &lt;&lt; (int)value gives the _3DStructure
    /// member of the same name, so FramePacking 0 maps to bit value 1.
    /// </summary>
    public enum _3DVICsStructure
    {
        FramePacking = 0x00,
        FieldAlternative = 0x01,
        LineAlternative = 0x02,
        SidebySideFull = 0x03,
        LPlusDepth = 0x04,
        LPlusGraphicsPlusGraphicsDepth = 0x05,
        TopAndBottom = 0x06,
        SidebySideHalf = 0x07
    }

    /// <summary>
    /// Bits 7 and 9 to 15 have no member, and SidebySideHalfQuincux is 1 &lt;&lt; 16 = 65536, which
    /// does not fit in 16 bits, so this enum keeps the default int size.
    /// </summary>
    [System.Flags]
    public enum _3DStructure
    {
        None = 0,
        FramePacking = 1 << 0,
        FieldAlternative = 1 << 1,
        LineAlternative = 1 << 2,
        SidebySideFull = 1 << 3,
        LPlusDepth = 1 << 4,
        LPlusGraphicsPlusGraphicsDepth = 1 << 5,
        BottomAndTop = 1 << 6,
        SidebySideHalfHorizontal = 1 << 8,
        SidebySideHalfQuincux = 1 << 16
    }

    /// <summary>
    /// IndexNN is 1 &lt;&lt; (NN - 1), so Index03 is 4, and all sixteen members fit in 16 bits.
    /// </summary>
    [System.Flags]
    public enum _3DIndexMask
    {
        None = 0,
        Index01 = 1 << 0,
        Index02 = 1 << 1,
        Index03 = 1 << 2,
        Index04 = 1 << 3,
        Index05 = 1 << 4,
        Index06 = 1 << 5,
        Index07 = 1 << 6,
        Index08 = 1 << 7,
        Index09 = 1 << 8,
        Index10 = 1 << 9,
        Index11 = 1 << 10,
        Index12 = 1 << 11,
        Index13 = 1 << 12,
        Index14 = 1 << 13,
        Index15 = 1 << 14,
        Index16 = 1 << 15
    }

    /// <summary>
    /// Each value has two names, and .NET does not promise which name ToString or GetName returns,
    /// so compare values rather than strings.
    /// </summary>
    public enum SignalLevelStandard
    {
        Operation700_300 = 0x00,
        Operation714_286 = 0x01,
        Operation100_040 = 0x02,
        Operation700 = 0x03,
        // The same levels by video/sync voltage, as the advanced-mode panels name them
        V_0_700__S_0_300 = Operation700_300,
        V_0_714__S_0_286 = Operation714_286,
        V_1_000__S_0_400 = Operation100_040,
        V_0_700__S_0_000 = Operation700,
    }

    public enum SyncSignalType
    {
        AnalogComposite = 0x00,
        BipolarAnalogComposite = 0x01,
        DigitalComposite = 0x02,
        DigitalSeparate = 0x03
    }

    /// <summary>
    /// Values 0x00 to 0x13 are positions, not masks; if a bit mask is built from them, FrontCenter
    /// (5) becomes 1 &lt;&lt; 5 = 32.
    /// </summary>
    public enum SpeakerAllocation
    {
        FrontLeftWideAndFrontRightWide = 0x00,
        RearLeftCenterAndRearRightCenter = 0x01,
        FrontLeftCenterAndFrontRightCenter = 0x02,
        BackCenter = 0x03,
        BackLeftAndBackRight = 0x04,
        FrontCenter = 0x05,
        LowFrequencyEffect = 0x06,
        FrontLeftAndFrontRight = 0x07,
        TopSideLeftAndRight = 0x08,
        SideLeftAndRight = 0x09,
        TopBackCenter = 0x0A,
        LowFrequencyEffect2 = 0x0B,
        LeftAndRightSurround = 0x0C,
        TopFrontCenter = 0x0D,
        TopCenter = 0x0E,
        TopFrontLeftHightAndTopFrontRightHight = 0x0F,
        TopLeftAndRightSurround = 0x10,
        BottomFrontLeftAndRight = 0x11,
        BottomFrontCenter = 0x12,
        TopBackLeftAndRight = 0x13
    }


    /// <summary>
    /// The numbers do not equal the slice counts; UpTo4 is 3 and UpTo16 is 7, so arithmetic on the
    /// value does not give a count.
    /// </summary>
    public enum MaxSlice
    {
        NotSupported = 0x00,
        UpTo1 = 0x01,
        UpTo2 = 0x02,
        UpTo4 = 0x03,
        UpTo8 = 0x04,
        UpTo8And400MHz = 0x05,
        UpTo12 = 0x06,
        UpTo16 = 0x07
    }

    /// <summary>
    /// Same two values as QuantizationRangeSelectable, but the two are separate types, so moving a
    /// value between them needs a cast.
    /// </summary>
    public enum QuantizationRange
    {
        NoData = 0,
        Selectable = 1
    }

    public enum ImageSize
    {
        NoAdditinalInformation = 0x00,
        IndicateCorrectAspect = 0x01,
        IndicateCorrectSize = 0x02,
        IndicateCorrectSizeDivide5Format = 0x03
    }

    public enum SignalType
    {
        Analog = 0,
        Digital = 1
    }

    /// <summary>
    /// ITbehavior and PTbehavior share values 0 to 3 and differ only in the name for 0.
    /// </summary>
    public enum ITbehavior
    {
        NotSupported = 0x00,
        AlwaysOverScaned = 0x01,
        AlwaysUnderScanned = 0x02,
        SupportedBoth = 0x03
    }

    public enum PTbehavior
    {
        NoData = 0x00,
        AlwaysOverScaned = 0x01,
        AlwaysUnderScanned = 0x02,
        SupportedBoth = 0x03
    }

    public enum QuantizationRangeSelectable
    {
        NoData = 0,
        Selectable = 1
    }

    /// <summary>
    /// SVDn is 1 &lt;&lt; (n - 1), so eight members fit in one byte; for example SVD1 | SVD3 is 5.
    /// </summary>
    [System.Flags]
    public enum YCbCr420CapabilityMap
    {
        None = 0,
        SVD1 = 1 << 0,
        SVD2 = 1 << 1,
        SVD3 = 1 << 2,
        SVD4 = 1 << 3,
        SVD5 = 1 << 4,
        SVD6 = 1 << 5,
        SVD7 = 1 << 6,
        SVD8 = 1 << 7
    }

    /// <summary>
    /// Same 0 to 3 value range as ImageSize, but a separate type, so it converts only by cast.
    /// </summary>
    public enum HDMIVideoImageSize
    {
        NoAdditionalInformation = 0x0,
        CorrectAspectRatio = 0x1,
        CorrectSizes = 0x2,
        CorrectSizesInDevide5 = 0x3
    }

    public enum HDMIVideoFormatIdentification
    {
        _4K_2K_30 = 0x0,
        _4K_2K_25 = 0x1,
        _4K_2K_24 = 0x2,
        _4K_2K_24_SMPT = 0x3
    }

    /// <summary>
    /// 0 stands for no support; the other six values run 1 to 6 with no gaps.
    /// </summary>
    public enum FRLRate
    {
        NoSupport = 0,
        Rate3Gbps = 1,
        Rate6Gbps3Lanes = 2,
        Rate6Gbps4Lanes = 3,
        Rate8Gbps = 4,
        Rate10Gbps = 5,
        Rate12Gbps = 6,
    }

    /// <summary>
    /// Bits 0 to 5 each have a name, so any value below 64 formats as member names.
    /// </summary>
    [System.Flags]
    public enum SupportedEOTF
    {
        None = 0,
        SDRLuminanceRange = 1 << 0,
        HDRLuminanceRange = 1 << 1,
        SMPTE_ST_2084 = 1 << 2,
        ITU_R_BT_2110 = 1 << 3,
        Reserved1 = 1 << 4,
        Reserved2 = 1 << 5
    }

    /// <summary>
    /// All eight bits are named, so any byte value casts to a combination of members.
    /// </summary>
    [System.Flags]
    public enum SupportedStaticMetadataDescriptor
    {
        None = 0,
        StaticMetadataType1 = 1 << 0,
        Reserved1 = 1 << 1,
        Reserved2 = 1 << 2,
        Reserved3 = 1 << 3,
        Reserved4 = 1 << 4,
        Reserved5 = 1 << 5,
        Reserved6 = 1 << 6,
        Reserved7 = 1 << 7

    }
    
}
