/*
 * Base for EDID block builders: fixed byte offsets into the 128-byte base block and the checksum
 * routine that must run after every other byte is set. Subclasses write at these offsets directly,
 * so changing one moves where data lands.
 */
namespace BRIVIRIO.IDKEDID
{
	internal class EdidBlockBase
	{
		protected const int EDID_MODELNAME_MAX         = 13;
		protected const int VENDER_ADDR                =  8;
		protected const int PRODUCT_ID_ADDR_L          = 10;
		protected const int PRODUCT_ID_ADDR_H          = 11;
		protected const int SERIAL_NUMBER_ADDR_LL      = 12;
		protected const int SERIAL_NUMBER_ADDR_LH      = 13;
		protected const int SERIAL_NUMBER_ADDR_HL      = 14;
		protected const int SERIAL_NUMBER_ADDR_HH      = 15;
		protected const int WEEK_OF_MANUFACTURE_ADDR   = 16;
		protected const int YEAR_OF_MANUFACTURE_ADDR   = 17;
		protected const int VERSION_ADDR               = 18;
		protected const int INPUT_DEFINITION_ADDR      = 20;
		protected const int HV_SCREEN_ADDR_L           = 21;
		protected const int HV_SCREEN_ADDR_H           = 22;
		protected const int ESTABLISHED_ADDR           = 35;
		protected const int STANDARD_ADDR              = 38;
		protected const int DETAILED_ADDR              = 54;
		protected const int DETAILED_2_ADDR            = 72;
		protected const int DESCRIPTOR_3_ADDR          = 90;
		protected const int DESCRIPTOR_4_ADDR          = 108;
		protected const int DESCRIPTOR_HEADER_OFFSET   =  5; /* fixed value for 00 00 00 FC/FD */
		/// <summary>
		/// 117 = 108 + 9, byte 9 inside descriptor 4.
		/// </summary>
		protected const int MAX_PIXELRATE_ADDR         = 117;
		protected const int EXTENSION_FLAG_ADDR        = 126;
		protected const int CHECKSUM_ADDR              = 127;

		protected EdidSpecific EdidSpecific { get; } = new EdidSpecific();

		#region Internal methods
		/// <summary>
		/// Sums bytes 0 to 126 and returns the byte that brings the total of all 128 bytes to a
		/// multiple of 256. For example, a sum whose low byte is 0x37 gives 0xC9; a low byte of 0
		/// gives 256, which the byte cast turns into 0.
		/// </summary>
		protected byte CalculateEDIDCheckSum(byte[]	edid)
		{
			int	    s = 0;
			byte	i;
			byte	checksum;

			for (i=0; i<CHECKSUM_ADDR; i++)
			{
				s    += edid[i];
			}
			checksum = (byte)(256-(s&0xFF));
			return checksum;
		}
		#endregion
	}
}
