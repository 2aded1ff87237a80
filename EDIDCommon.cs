/// <summary>
/// Identity data that SetEdidCommonSetting copies in; the year is a full value and is converted
/// there.
/// </summary>
public class EDIDCommon
{
	public byte[] model_name { get; set; }
	
	public int year_of_manufacture { get; set; }
	
	public byte week_of_manufacture { get; set; }
	
	public byte[] product_code { get; set; } = new byte[2];
	
	public byte[] serial_code { get; set; } = new byte[2];
}
