/*
 * Checks EDID generation and editing. MakeEdidData must give valid default bytes. Every
 * EdidGenerator pattern must read back through EDIDParameterDtoExtracter. Edits made through
 * EDIDBasicAppController must read back, and EDIDs that basic editing cannot handle must be
 * refused. CreateController builds one default 256-byte EDID and puts it in a Store keyed "1" on a
 * new Dispatcher. Every updater and query is wired to that one store, so each controller change
 * goes through the dispatcher into the store and each getter decodes the store again. The store is
 * handed out through the out parameter so tests can also inspect the raw bytes.
 */
using BRIVIRIO.EDID.Application;
using BRIVIRIO.EDIDUnsafe;
using BRIVIRIO.IDKEDID;
using ValnoLio;
using ValnoLio.Generic;

namespace EDIDBasicApp.Tests;

public class GeneratorTests
{
    internal static EDIDBasicAppController CreateController(out Store<byte[]> store)
    {
        var edid = new byte[256];
        // EdidInitialize runs before MakeEdidData here and in the defaults test; MakeEdidData then
        // fills the array passed by ref.
        BRIVIRIOEdid.EdidInitialize();
        BRIVIRIOEdid.MakeEdidData(ref edid);
        var dispatcher = new Dispatcher();
        store = new Store<byte[]>("1", edid, dispatcher);
        return new EDIDBasicAppController(new EdidParameterUpdater(new EdidGenerator(), store, dispatcher), new EdidParameterQuery(store),
            new ColorspaceQuery(store), new ColorspaceUpdater(store, dispatcher), new EdidProductInfoQuery(store), new MonitorNameQuery(store));
    }

    [Fact]
    public void MakeEdidDataGivesAValidHdmiEdidWithTheDefaults()
    {
        var edid = new byte[256];
        BRIVIRIOEdid.EdidInitialize();
        BRIVIRIOEdid.MakeEdidData(ref edid);

        // The first eight bytes must be the fixed EDID header: 00, six FF bytes, 00.
        Assert.Equal(new byte[] { 0, 255, 255, 255, 255, 255, 255, 0 }, edid.Take(8));
        // Each 128-byte block must sum to 0 mod 256, which shows that both the base block's and
        // the extension's checksum bytes are right.
        Assert.Equal(0, edid.Take(128).Sum(b => b) % 256);
        Assert.Equal(0, edid.Skip(128).Sum(b => b) % 256);
        // ValidateEDIDBytes returns null when it finds nothing wrong.
        Assert.Null(new EdidValidater().ValidateEDIDBytes(edid));
        var dto = new EDIDParameterDtoExtracter().Extract(edid);
        Assert.True(dto.IsValid);
        // All eight default fields are compared as one tuple, so a failure shows every value at
        // once.
        Assert.Equal((15, 1, 0, (short)6000, 0, 0, 1, 0), (dto.resolution, dto.hdmi_mode, dto.analog_mode, dto.v_freq, dto.color_depth, dto.hdr_support, dto.audio_support, dto.screen_size_adjust));
        Assert.Equal((2, (short)1, 3), (dto.audio_param.audio_channel, dto.audio_param.audio_speaker, dto.audio_param.audio_pcm));
    }

    [Fact]
    public void EveryGeneratedPatternReadsBackItsOwnParameters()
    {
        var generator = new EdidGenerator();
        var extracter = new EDIDParameterDtoExtracter();
        // Covers 2 modes × 2 frequencies × resolution codes 0 to 34, which is 140 generated EDIDs.
        foreach (byte hdmi in new byte[] { 0, 1 })
        foreach (short freq in new short[] { 6000, 5000 })
        for (byte resolution = 0; resolution <= 34; resolution++)
        {
            var edid = new byte[256];
            // A fresh array on each pass keeps one pattern's bytes out of the next. The nested
            // audio_param initializer sets fields on the existing member instead of replacing it.
            generator.GenerateEdidData(ref edid, new EDIDParameter { resolution = resolution, hdmi_mode = hdmi, vertical_freq = freq, audio_support = 1, audio_param = { audio_channel = 2, audio_pcm = 1 } });
            var dto = extracter.Extract(edid);
            // DVI has no 4:2:0 blocks, so the 4:2:0 codes read back as their 4:4:4 partners.
            var expected = hdmi == 0 && (resolution == 21 || resolution == 24 || resolution == 34) ? resolution - 1 : resolution;
            // The message names the input and the read-back values, so a failure points to one of
            // the 140 cases. For example, hdmi 0 with resolution 24 expects 23 back, and hdmi 1
            // with 24 expects 24.
            Assert.True((expected, hdmi, freq) == (dto.resolution, dto.hdmi_mode, dto.v_freq), $"{resolution} {hdmi} {freq}: {dto.resolution} {dto.hdmi_mode} {dto.v_freq}");
        }
    }

    [Fact]
    public void EachBasicModeChangeReadsBackAndKeepsTheOthers()
    {
        var controller = CreateController(out var store);
        // Despite its name, this set holds RGB, 4:4:4 and 4:2:2. It is passed to both the
        // resolution change and the framerate change.
        var rgb444 = ColorSpace.RGB | ColorSpace.YCbCr444 | ColorSpace.YCbCr422;

        // Each change goes through the store, so the later changes start from the bytes that the
        // earlier ones left.
        controller.ChangeResolution(VICResolution.EDID_3840x2160_60, rgb444);
        controller.ChangeFramerate(Framerate._50Hz, VICResolution.EDID_3840x2160_60, rgb444);
        controller.ChangeDeepColor(DeepColor._30Bit);
        controller.ChangeHDRSupport(true);
        controller.ChangeAudioFormat(new EdidAudioFormat(SamplingFrequency._48kHz, SamplingFrequency.Off, SamplingFrequency._44_1kHz, SamplingFrequency.Off, SamplingFrequency.Off, SamplingFrequency.Off, SamplingFrequency.Off));
        // CreateByAuto(6) must come back as a speaker count of 6.
        controller.ChangeSpeakerConfiguration(SpeakerConfiguration.CreateByAuto(6));
        controller.ChangeManufactureName("XYZ");
        controller.ChangeProductCode("1A2B");
        controller.UpdateMonitorName("Lobby");
        controller.UpdateScreenSizeAdjust(true);

        Assert.True(controller.GetIsValid());
        Assert.Equal(VICResolution.EDID_3840x2160_60, controller.GetResolution());
        Assert.Equal(Framerate._50Hz, controller.GetFramerate());
        Assert.Equal(DeepColor._30Bit, controller.GetDeepColor());
        Assert.True(controller.GetHDRSupport());
        Assert.True(controller.GetAudioSupport());
        Assert.Equal(SamplingFrequency._48kHz, controller.GetAudioFormat().LinearPCM);
        Assert.Equal(SamplingFrequency._44_1kHz, controller.GetAudioFormat().DolbyDigital);
        Assert.Equal(6, controller.GetSpeakerConfiguration().SpeakerCount);
        // TrimEnd drops any trailing spaces the monitor name comes back with.
        Assert.Equal(("XYZ", "1A2B", "Lobby"), (controller.GetManufactureName(), controller.GetProductCode(), controller.GetMonitorName().TrimEnd()));
        Assert.True(controller.GetScreenSizeAdjust());
        Assert.True(controller.GetHDMIOrDVI());

        // Audio is switched off while the current format and speakers are passed back unchanged.
        controller.ChangeAudioSupport(false, controller.GetAudioFormat(), controller.GetSpeakerConfiguration());
        Assert.False(controller.GetAudioSupport());
        // Switching to DVI with 1080p, 24-bit and RGB must set the resolution to 1080p. The 50 Hz
        // framerate, the screen size flag, the manufacturer and the monitor name must all survive.
        // The product code is not checked again.
        controller.ChangeHDMIOrDVI(false, VICResolution.EDID_1080p, DeepColor._24Bit, ColorSpace.RGB, false, false, controller.GetAudioFormat(), controller.GetSpeakerConfiguration());
        Assert.False(controller.GetHDMIOrDVI());
        Assert.Equal(VICResolution.EDID_1080p, controller.GetResolution());
        Assert.Equal(Framerate._50Hz, controller.GetFramerate());
        Assert.True(controller.GetScreenSizeAdjust());
        Assert.Equal(("XYZ", "Lobby"), (controller.GetManufactureName(), controller.GetMonitorName().TrimEnd()));
        // The raw bytes in the store must still pass the parameter validater after the DVI switch.
        Assert.True(new EDIDParameterDtoValidater().Validate(store.GetValue()));
    }

    [Fact]
    public void FourTwoZeroMapMonitorNameAndReTickedColourSpaceAreWrittenAsTicked()
    {
        var controller = CreateController(out var store);
        var rgb420 = ColorSpace.RGB | ColorSpace.YCbCr420;
        // Decodes the stored bytes and returns, sorted, the SVD codes that the 4:2:0 capability
        // map marks. The first video data block loses its one header byte, and the single map
        // block loses its tag byte and extended tag byte. For example, a map byte 0 of 0x03
        // returns svds[0] and svds[1].
        byte[] MarkedVics()
        {
            var block = EDIDBlockConverter.Convert(store.GetValue());
            var svds = block.CTA.DataBlock.GetBlocks(typeof(VideoDataBlock))[0].ToBytes().Skip(1).ToArray();
            var map = block.CTA.DataBlock.GetBlocks(typeof(YCbCr420CapabilityMapDataBlock)).Single().ToBytes().Skip(2).ToArray();
            // CTA-861: bit n of map byte k marks SVD 8k + n + 1.
            return Enumerable.Range(0, map.Length * 8).Where(i => (map[i / 8] >> (i % 8) & 1) == 1).Select(i => svds[i]).OrderBy(s => s).ToArray();
        }

        controller.ChangeResolution(VICResolution.EDID_3840x2160_60, ColorSpace.RGB | ColorSpace.YCbCr444 | ColorSpace.YCbCr422);
        controller.ChangeColorSpace(rgb420 | ColorSpace.YCbCr444 | ColorSpace.YCbCr422);
        // With 4K60 chosen and 4:2:0 ticked, the marked codes are expected to be 96 and 97.
        Assert.Equal(new byte[] { 96, 97 }, MarkedVics());
        // Then 4:4:4 and 4:2:2 are unticked, the framerate goes to 50 Hz and back to 60 Hz, and
        // 4:4:4 is ticked again. The map must end with the same two codes, and 4:2:2 stays off.
        controller.ChangeColorSpace(rgb420);
        controller.ChangeFramerate(Framerate._50Hz, VICResolution.EDID_3840x2160_60, rgb420);
        controller.ChangeFramerate(Framerate._60Hz, VICResolution.EDID_3840x2160_60, rgb420);
        controller.ChangeColorSpace(rgb420 | ColorSpace.YCbCr444);
        controller.UpdateMonitorName("Lobby");

        var colorspace = controller.GetColorSpace();
        Assert.True(colorspace.RGB && colorspace.YCbCr444 && colorspace.YCbCr420 && !colorspace.YCbCr422);
        Assert.Equal(new byte[] { 96, 97 }, MarkedVics());
        // The name fills bytes 95 through 107: "Lobby" and a line feed take 6 bytes, and PadRight
        // adds 7 spaces to reach 13.
        Assert.Equal(System.Text.Encoding.ASCII.GetBytes("Lobby\n".PadRight(13)), store.GetValue().Skip(95).Take(13));
        Assert.Equal("Lobby", controller.GetMonitorName());
    }

    [Fact]
    public void EdidThatIsNotEditableIsRefused()
    {
        var validater = new EDIDParameterDtoValidater();
        var pcmOff = new byte[256];
        // Audio is on with 2 channels and audio_dolby 2 but no audio_pcm, and the PCM field is
        // expected to read back as 0.
        new EdidGenerator().GenerateEdidData(ref pcmOff, new EDIDParameter { resolution = 15, hdmi_mode = 1, vertical_freq = 6000, audio_support = 1, audio_param = { audio_channel = 2, audio_dolby = 2 } });

        // The validater refuses both the test EDID and the first 128 bytes of the generated one.
        Assert.False(validater.Validate(TestEdid.Bytes));
        Assert.Equal(0, new EDIDParameterDtoExtracter().Extract(pcmOff).audio_param.audio_pcm);
        Assert.False(validater.Validate(pcmOff.Take(128).ToArray()));
    }
}
