/*
 * Saves a DestinationSearchSettingsFile as JSON using DataContractJsonSerializer, and File.Create
 * replaces any file already at that path.
 */
using BRIVIRIO.EDID.Application;
using System.Runtime.Serialization.Json;

namespace BRIVIRIO.EDID.Infrastracture
{
    public class EDIDConfiguratorSettingWriter
    {
        public static void Write(string fileName, DestinationSearchSettingsFile file)
        {
            // A bare file name has an empty directory name, so nothing is created and the file is
            // written relative to the working directory.
            if (Path.GetDirectoryName(fileName) != string.Empty && !Directory.Exists(Path.GetDirectoryName(fileName)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            }

            using (FileStream stream = File.Create(fileName))
            {
                new DataContractJsonSerializer(typeof(DestinationSearchSettingsFile)).WriteObject(stream, file);
            }
        }
    }
}
