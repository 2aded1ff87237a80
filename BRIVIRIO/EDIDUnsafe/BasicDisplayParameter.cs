/*
 * Models the five-byte basic display parameters of an EDID block: the video input byte, maximum
 * horizontal and vertical image size, encoded gamma and the feature support byte. Create decodes
 * those five bytes and ToBytes encodes them back in the same order, storing gamma as gamma × 100 −
 * 100. CreateStore wraps the Empty default in an EDIDBlockItem. The validators and the property
 * lookups share the same three checked properties, so a name reported by IllegalProperties maps to
 * a byte offset inside this block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRIVIRIO.EDIDUnsafe
{
    public class BasicDisplayParameter : IBytesConvertible, IValidatableValid, IBytesConvertibleProperties, IBlockName
    {
        public static string BlockName { get; } = "BasicDisplayParameter";

        public VideoInputDefinition VideoInputDefinition { get; private set;}
        public int HorizontalImageSizeMax { get; private set; }
        public int VerticalImageSizeMax { get; private set; }
        public double Gamma { get; private set; }
        public EDIDFeatureSupport FeatureSupport { get; private set; }

        public BasicDisplayParameter(VideoInputDefinition videoInputDefinition, int horizontal, int vertical, double gamma, EDIDFeatureSupport support)
        {
            VideoInputDefinition = videoInputDefinition;
            HorizontalImageSizeMax = horizontal;
            VerticalImageSizeMax = vertical;
            Gamma = gamma;
            FeatureSupport = support;
        }

        public static EDIDBlockItem CreateStore()
        {
            return new EDIDBlockItem(BlockName, BasicDisplayParameter.Empty, null, null);
        }

        /// <summary>
        /// Digital input, sizes of 1, gamma 1.0 (encoded as byte 0) and empty feature support; a
        /// new instance is built on every access.
        /// </summary>
        public static BasicDisplayParameter Empty => new BasicDisplayParameter(VideoInputDefinition.Empty, 1, 1, 1, EDIDFeatureSupport.Empty);

        /// <summary>
        /// Each int is cut to the first byte of BitConverter's output, which is the low-order byte
        /// on little-endian machines, so out-of-range values are not rejected here. Example: gamma
        /// 2.2 gives round(220) - 100 = 120.
        /// </summary>
        public byte[] ToBytes()
        {
            var bytes = new List<byte>()
            {
                VideoInputDefinition.ToByte(),
                BitConverter.GetBytes(HorizontalImageSizeMax).First(),
                BitConverter.GetBytes(VerticalImageSizeMax).First(),
                BitConverter.GetBytes((int)Math.Round(Gamma*100)-100).First(),
                FeatureSupport.ToByte()
            };
            return bytes.ToArray();
        }
        /// <summary>
        /// Expects at least five bytes; a shorter array throws on indexing. Example: gamma byte 120
        /// decodes to (120 + 100) / 100 = 2.2, and byte 255 decodes to 3.55, the highest value
        /// ValidateGamma accepts.
        /// </summary>
        public static BasicDisplayParameter Create(byte[] bytes)
        {
            var definition = VideoInputDefinition.Create(bytes[0]); 
            var horizontal = (int)bytes[1];
            var vertical = (int)bytes[2];
            var gammaInt = (int)bytes[3];
            var gamma = (gammaInt + 100.0) / 100.0;
            var support = EDIDFeatureSupport.Create(bytes[4]);
            return new BasicDisplayParameter(definition, horizontal, vertical, gamma, support);
        }

        /// <summary>
        /// Stops at the first failing check; IllegalProperties instead collects every failing name.
        /// </summary>
        public bool ValidateValid()
        {

            if (!ValidateValidHorizontalImageSizeMax()) { return false; }
            if(!ValidateValidVerticalImageSizeMax()) { return false; }
            if(!ValidateGamma()) { return false; }
            return true;
        }

        public IEnumerable<string> IllegalProperties()
        {
            var illegals = new List<string>();
            if (!ValidateValidHorizontalImageSizeMax()) 
            { 
                illegals.Add("HorizontalImageSizeMax"); 
            }
            if (!ValidateValidVerticalImageSizeMax()) 
            { 
                illegals.Add("VerticalImageSizeMax"); 
            }
            if (!ValidateGamma()) { illegals.Add("Gamma"); }
            return illegals;
        }

        /// <summary>
        /// Offsets are within this block's five bytes and match ToBytes. Any name outside the three
        /// validated properties returns an empty list.
        /// </summary>
        public IEnumerable<int> GetBytePositionOfProperty(string propertyName)
        {
            var positions = new List<int>();
            if (propertyName == "HorizontalImageSizeMax")
            {
                positions.Add(1);
            }
            else if (propertyName == "VerticalImageSizeMax")
            {
                positions.Add(2);
            }
            else if (propertyName == "Gamma")
            {
                positions.Add(3);
            }
            return positions;
        }
        /// <summary>
        /// Serializes the whole block again on each call and slices out the property's single byte;
        /// an unknown name gives an empty sequence.
        /// </summary>
        public IEnumerable<byte> GetBytesOfProperty(string propertyName)
        {
            var bytes = new List<byte>();
            if (propertyName == "HorizontalImageSizeMax")
            {
                bytes.AddRange(ToBytes().Skip(1).Take(1));
            }
            else if(propertyName == "VerticalImageSizeMax")
            {
                bytes.AddRange(ToBytes().Skip(2).Take(1));
            }
            else if(propertyName == "Gamma")
            {
                bytes.AddRange(ToBytes().Skip(3).Take(1));
            }
            return bytes;
        }

        private bool ValidateValidHorizontalImageSizeMax()
        {
            if(HorizontalImageSizeMax < 0) { return false; }
            if(0xFF < HorizontalImageSizeMax) { return false; }
            return true;
        }
        private bool ValidateValidVerticalImageSizeMax()
        {
            if (VerticalImageSizeMax < 0) { return false; }
            if (0xFF < VerticalImageSizeMax) { return false; }
            return true;
        }
        /// <summary>
        /// These bounds match the one-byte encoding: 1.00 encodes to 0 and 3.55 to 255.
        /// </summary>
        private bool ValidateGamma()
        {
            if(Gamma < 1) { return false; }
            if (3.55 < Gamma) { return false; }
            return true;
        }
    }
}
