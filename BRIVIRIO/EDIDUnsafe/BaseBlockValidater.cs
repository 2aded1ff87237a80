
/*
 * Checks the base-block sections in the same order and at the same offsets the loader reads them,
 * and returns a ByteConvertError for the first failure or null when every checked section passes.
 * Each private Validate method rebuilds its section with Create, calls ValidateValid, and on
 * failure builds an error from the first illegal property (or index), its byte positions and its
 * bytes. ValidateBytes then hands the section's start offset to CreateAddOffsetPosition, so the
 * positions refer to the whole block. The detailed descriptors are sliced into four 18-byte blocks
 * as in the loader, and only the kinds with checks are validated.
 */
namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// No fields, so one instance can check any number of arrays.
    /// </summary>
    internal class BaseBlockValidater
    {
        /// <summary>
        /// Returns the first failing section only. Each offset is the section's start plus one, so
        /// reported positions are one-based, e.g. the product identification starting at byte 8 is
        /// shifted by 9. Established timings at bytes 35-37 are not checked.
        /// </summary>
        public ByteConvertError ValidateBytes(byte[] edidBytes)
        {
            // Null means nothing has failed so far; each step overwrites it and returns at once on
            // a failure.
            ByteConvertError error = null;

            error = ValidateProductIdentification(edidBytes.Skip(8).Take(10).ToArray());
            if (error != null) { return error.CreateAddOffsetPosition(9); }

            error = ValidateEDIDStructure(edidBytes.Skip(18).Take(2).ToArray());
            // 19 = 18 + 1 for the EDID structure starting at byte 18.
            if (error != null) { return error.CreateAddOffsetPosition(19); }

            error = ValidateBasicDisplayParameterAndFeatures(edidBytes.Skip(20).Take(5).ToArray());
            // 21 = 20 + 1 for basic display parameters starting at byte 20.
            if (error != null) { return error.CreateAddOffsetPosition(21); }

            error = ValidatePhotophorAndChromatocity(edidBytes.Skip(25).Take(10).ToArray());
            // 26 = 25 + 1 for the chromaticity section starting at byte 25.
            if (error != null) { return error.CreateAddOffsetPosition(26); }

            error = ValidateStandardTimings(edidBytes.Skip(38).Take(16).ToArray());
            // 39 = 38 + 1 for standard timings starting at byte 38.
            if (error != null) { return error.CreateAddOffsetPosition(39); }

            error = ValidateDetailedTimingDescription(edidBytes.Skip(54).Take(72).ToArray());
            // 55 = 54 + 1 for the descriptor area starting at byte 54.
            if (error != null) { return error.CreateAddOffsetPosition(55); }

            error = ValidateExtensionFlag(edidBytes[126]);
            // 127 and 128 are the one-based positions of bytes 126 and 127.
            if (error != null) { return error.CreateAddOffsetPosition(127); }

            // Only the one byte is passed, so CheckSum's rules cannot involve the other 127 bytes.
            error = ValidateCheckSum(edidBytes[127]);
            if (error != null) { return error.CreateAddOffsetPosition(128); }

            // Reached only when every checked section returned null.
            return null;
        }

        private ByteConvertError ValidateProductIdentification(byte[] bytes)
        {
            // Create runs on the same slice the loader later decodes, so validation judges the
            // very object that will be published.
            ProductIdentification target = ProductIdentification.Create(bytes);

            if (target.ValidateValid() == false)
            {
                // Only the first illegal property is reported, with its byte positions relative to
                // the section.
                string key = target.IllegalProperties().First();

                var pos = target.GetBytePositionOfProperty(key).ToList();
                var value = target.GetBytesOfProperty(key).ToList();
                return new ByteConvertError(pos, key, value);
            }

            return null;
        }

        private ByteConvertError ValidateEDIDStructure(byte[] bytes)
        {
            EDIDStructure target = EDIDStructure.Create(bytes);

            if (target.ValidateValid() == false)
            {
                // First throws if ValidateValid is false while IllegalProperties is empty, so the
                // two methods have to agree.
                string key = target.IllegalProperties().First();

                var pos = target.GetBytePositionOfProperty(key).ToList();
                var value = target.GetBytesOfProperty(key).ToList();
                return new ByteConvertError(pos, key, value);

            }

            return null;
        }

        private ByteConvertError ValidateBasicDisplayParameterAndFeatures(byte[] bytes)
        {
            // Same pattern: build the section, test it, and report only the first illegal
            // property.
            BasicDisplayParameter target = BasicDisplayParameter.Create(bytes);

            if (target.ValidateValid() == false)
            {
                string key = target.IllegalProperties().First();

                var pos = target.GetBytePositionOfProperty(key).ToList();
                var value = target.GetBytesOfProperty(key).ToList();
                return new ByteConvertError(pos, key, value);
            }

            return null;
        }

        private ByteConvertError ValidatePhotophorAndChromatocity(byte[] bytes)
        {
            Photophor target = Photophor.Create(bytes);

            if (target.ValidateValid() == false)
            {
                string key = target.IllegalProperties().First();

                var pos = target.GetBytePositionOfProperty(key).ToList();
                var value = target.GetBytesOfProperty(key).ToList();
                return new ByteConvertError(pos, key, value);
            }

            return null;
        }

        private ByteConvertError ValidateStandardTimings(byte[] bytes)
        {
            StandardTimingGroup target = StandardTimingGroup.Create(bytes);

            if (target.ValidateValid() == false)
            {
                // Standard timings are reported by index rather than by property name, so the
                // lookups below also go by index.
                int key = target.IllegalIndexes().First();

                // Positions and bytes come per index, unlike the property-based lookups of the
                // other sections.
                var pos = target.GetBytePositionsOfIndex(key).ToList();
                var value = target.GetBytesOfIndex(key).ToList();
                // The label reads "Established Timing" though this checks standard timings; key is
                // the failing index within the group.
                return new ByteConvertError(pos, "Established Timing" + key, value);
            }

            return null;
        }


        private ByteConvertError ValidateDetailedTimingDescription(byte[] bytes)
        {
            // The same four 18-byte descriptors as the loader; the returned label numbers them
            // from 1.
            for (int i = 0; i <= bytes.Length / 18 - 1; i++)
            {
                // Same slicing as the loader; for example, i = 3 reads descriptor bytes 54-71.
                var block = bytes.Skip(i * 18).Take(18).ToArray();

                // Reset for each descriptor; they are used only to build the returned error.
                string key = string.Empty;
                List<byte> value = null;

                if (block[0] == 0 && block[1] == 0)
                {
                    // block[3] is the tag byte, read with the same mapping the loader uses.
                    DetailedTimingDescriptionType type = DetailedTimingHelper.GetDetailedTimingTag(block[3]);

                    // Serial number and reserved descriptors are not checked and are passed over.
                    switch (type)
                    {
                        case DetailedTimingDescriptionType.MonitorName:
                            MonitorName monitorName = MonitorName.Create(block);

                            if (monitorName.ValidateValid() == false)
                            {
                                key = monitorName.IllegalProperties().First();

                                var pos0 = monitorName.GetBytePositionOfProperty(key).ToList();
                                value = monitorName.GetBytesOfProperty(key).ToList();
                                // The label names the slot rather than the property, e.g. the
                                // third descriptor gives "Detailed Timing3"; the property name in
                                // key is not passed on.
                                return new ByteConvertError(pos0, "Detailed Timing" + (i + 1), value);
                            }
                            break;

                        case DetailedTimingDescriptionType.MonitorRangeLimits:
                            MonitorRangeLimits monitorRngeLimit = MonitorRangeLimits.Create(block);

                            if (monitorRngeLimit.ValidateValid() == false)
                            {
                                key = monitorRngeLimit.IllegalProperties().First();

                                var pos1 = monitorRngeLimit.GetBytePositionOfProperty(key).ToList();
                                value = monitorRngeLimit.GetBytesOfProperty(key).ToList();
                                // Range-limit failures carry the same slot label, so the two kinds
                                // are told apart only by their positions and bytes.
                                return new ByteConvertError(pos1, "Detailed Timing" + (i + 1), value);
                            }
                            break;

                        // NOTE: MInitorSerialNumberはIllegalOptionalPropertyを保有しないため省略
                    }

                    // Display descriptors never fall through to the timing definition check.
                    continue;
                }

                // Reached only for blocks whose first two bytes are not both zero.
                DetailedTimingDefinition detailedTimingDefinition = DetailedTimingDefinition.Create(block);
                if (detailedTimingDefinition.ValidateValid() == false)
                {
                    key = detailedTimingDefinition.IllegalProperties().First();

                    var pos2 = detailedTimingDefinition.GetBytePositionOfProperty(key).ToList();
                    value = detailedTimingDefinition.GetBytesOfProperty(key).ToList();
                    // The slot label replaces the failing property key here as well.
                    return new ByteConvertError(pos2, "Detailed Timing" + (i + 1), value);
                }
            }

            // Every descriptor either passed or was of a kind that is not checked.
            return null;
        }

        private ByteConvertError ValidateExtensionFlag(byte value)
        {
            // The single byte is the whole section, so any reported position can only point at
            // that byte.
            ExtensionFlag target = ExtensionFlag.Create(value);

            if (target.ValidateValid() == false)
            {
                string key = target.IllegalProperties().First();

                var pos = target.GetBytePositionOfProperty(key).ToList();
                var value2 = target.GetBytesOfProperty(key).ToList();
                // Named value2 because value is already the method's parameter.
                return new ByteConvertError(pos, key, value2);
            }

            return null;
        }

        private ByteConvertError ValidateCheckSum(byte value)
        {
            CheckSum target = CheckSum.Create(value);

            if (target.ValidateValid() == false)
            {
                // As with the other sections, only the first illegal property is reported.
                string key = target.IllegalProperties().First();

                var pos = target.GetBytePositionOfProperty(key).ToList();
                var value2 = target.GetBytesOfProperty(key).ToList();
                return new ByteConvertError(pos, key, value2);
            }
            return null;
        }

    }
}
