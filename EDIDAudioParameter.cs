/// <summary>
/// Plain data holder for audio settings: one byte per option plus a short speaker field, with no
/// logic of its own.
/// </summary>
public class EDIDAudioParameter
{
	public byte audio_channel { get; set; }
	
	public short audio_speaker { get; set; }
	
	public byte audio_pcm { get; set; }
	
	public byte audio_dolby { get; set; }
	
	public byte audio_dolby_plus { get; set; }
	
	public byte audio_dolby_true { get; set; }
	
	public byte audio_aac { get; set; }
	
	public byte audio_dts { get; set; }
	
	public byte audio_dts_hd { get; set; }
}
