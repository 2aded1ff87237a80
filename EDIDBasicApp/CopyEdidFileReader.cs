/*
 * Reads EDID data from disk and filters it. An extension keeps only the copied EDIDs whose bytes
 * pass the parameter validator. An older reader deserializes one CopyEdid from XML and returns
 * null for some bad input. A third reader turns the copy-number JSON file into CopyNumberFilter
 * objects.
 */
namespace EDIDBasicApp
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Windows.Forms;
    using System.Xml;

    using BRIVIRIO.EDID.Application;
    using BRIVIRIO.EDID.Infrastracture;
    using BRIVIRIO.IDKEDID;

    static class CopyEdidGroupExtension
    {
        static EDIDParameterDtoValidater EDIDParameterDtoValidater { get; } = new EDIDParameterDtoValidater();

        /// <summary>
        /// Builds a new group holding only the entries whose Edid passes the validator, in their
        /// original order.
        /// </summary>
        public static CopyEdidGroup FilterByEditable(this CopyEdidGroup copyEdids)
        {
            var editables = new List<CopyEdid>();
            foreach (var copyEdid in copyEdids)
            {
                if (EDIDParameterDtoValidater.Validate(copyEdid.Edid))
                {
                    editables.Add(copyEdid);
                }
            }

            return new CopyEdidGroup(editables);
        }
    }

    [Obsolete]
    class CopyEdidReader
    {
        DataContractSerializer Serializer { get; } = new DataContractSerializer(typeof(CopyEdid));

        public CopyEdid Read(string path)
        {
            try
            {
                // The reader is disposed when the try block exits, including when deserialization
                // throws.
                using var xmlReader = XmlReader.Create(path);
                var value = Serializer.ReadObject(xmlReader);
                if (value == null) return null!;

                return (CopyEdid)value;
            }
            catch (UriFormatException)
            {
                // A malformed path and XML that is not a serialized CopyEdid both return null;
                // other exceptions propagate.
                return null!;
            }
            catch (SerializationException)
            {
                return null!;
            }
        }
    }

    class CopyNumberFiltersReader
    {
        public ReadOnlyCollection<CopyNumberFilter> Read()
        {
            var json = JsonReader.GetJsonData(ProgramFile.CopyNumberFiltersFile);

            var filters = new List<CopyNumberFilter>();
            // Each copy_number entry carries a pattern, a list of numbers to ignore, and a
            // products object whose property values become default strings.
            foreach (var view in json.copy_number)
            {
                var pattern = (int)view.pattern;

                var ignoreNumbers = new List<int>();
                foreach (var number in view.numbers)
                {
                    var ignoreNumber = (int)number.number;
                    ignoreNumbers.Add(ignoreNumber);
                }

                // One filter is made per product, all sharing the entry's pattern and ignore list;
                // for example, an entry with two products and numbers 1 and 3 yields two filters,
                // each ignoring {1, 3}.
                foreach (var product in view.products)
                {
                    var defaultString = (string)product.Value;

                    var filter = new CopyNumberFilter(pattern, ignoreNumbers.ToArray(), defaultString);

                    filters.Add(filter);
                }
            }

            return filters.AsReadOnly();
        }

        static class JsonReader
        {
            public static dynamic GetJsonData(string path)
            {
                if (!File.Exists(path))
                {
                    return null!;
                }

                var jsonText = File.ReadAllText(path);
                // Deserializing without a target type yields a Newtonsoft token tree, which the
                // caller reads through dynamic member access.
                return Newtonsoft.Json.JsonConvert.DeserializeObject(jsonText);
            }
        }
    }
}
