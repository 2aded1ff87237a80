/*
 * Loads a DestinationSearchSettingsFile from an existing JSON file using
 * DataContractJsonSerializer, and closes the file before the object is returned.
 */
using BRIVIRIO.EDID.Application;
using System.Runtime.Serialization.Json;

namespace BRIVIRIO.EDID.Infrastracture
{
    public class EDIDConfiguratorReader
    {
        public static DestinationSearchSettingsFile Read(string fileName)
        {
            using (FileStream readStream = File.Open(fileName, FileMode.Open))
            {
                return (DestinationSearchSettingsFile)new DataContractJsonSerializer(typeof(DestinationSearchSettingsFile)).ReadObject(readStream);
            }
        }
    }
}
