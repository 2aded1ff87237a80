/*
 * Offers the ways to add a base EDID: a blank one edited in a form, one per detected monitor, one
 * read from a device, an imported file, or the files of a zip archive. The first three build a
 * BaseEdidInfo with a fixed or cleaned-up name and pass it with the bytes to
 * WriteFileAction.WriteToXmlFile. The zip path extracts into the EdidFileWorkspace folder and
 * remembers the archive's folder in the settings.
 */
using BRIVIRIO.EDID.Application;
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.MonitorEdid;
using System.Text.RegularExpressions;
using ValnoLio.Generic;

namespace EDIDBasicApp
{
    internal class AddBaseEdidContextMenuButtonController
    {
        private StoreDispatcherPair<DestinationGroup> DestinationsStoreDispatcherPair { get; set; }
        private DestinationGroupService DestinationGroupService { get; set; }
        private EdidFileWorkspace EdidFileWorkspace { get; set; }
        private ImportFileAction ImportFileAction { get; } = new ImportFileAction();
        private WriteFileAction WriteFileAction { get; } = new WriteFileAction();

        public AddBaseEdidContextMenuButtonController(StoreDispatcherPair<DestinationGroup> destinationsStoreDispatcherPair, DestinationGroupService destinationGroupService, EdidFileWorkspace edidFileWorkspace)
        {
            DestinationsStoreDispatcherPair = destinationsStoreDispatcherPair;
            DestinationGroupService = destinationGroupService;
            EdidFileWorkspace = edidFileWorkspace;
        }

        public void CreateNewEdid()
        {
            void onClosed(byte[] edid)
            {
                var info = new BaseEdidInfo("New EDID", "");
                WriteFileAction.WriteToXmlFile(edid, info);
            }

            SimpleEdidForm.Show(onClosed);
        }

        /// <summary>
        /// Adds each monitor in enumeration order. An empty sequence adds nothing, and an exception
        /// from one entry stops the rest.
        /// </summary>
        public void AddFromMonitorEdidAll(IEnumerable<MonitorEdidInfo> monitorEdidGroup)
        {
            foreach (var monitorEdid in monitorEdidGroup)
            {
                AddFromMonitorEdid(monitorEdid);
            }
        }

        public void AddFromMonitorEdid(MonitorEdidInfo monitorEdid)
        {
            // Keeps only the first run of characters from U+0020 to U+00FF, so a control character
            // such as a line feed ends the name: "Panel A\n" gives "Panel A". If there is no such
            // run, Value is an empty string and that becomes the name.
            var monitorName = Regex.Match(monitorEdid.MonitorName, @"[\x20-\xFF]+").Value;
            var info = new BaseEdidInfo(monitorName, "");
            WriteFileAction.WriteToXmlFile(monitorEdid.Edid, info);
        }

        public void AddFromDevice()
        {
            // Always returns true once the bytes are written.
            bool onChecked(byte[] edid)
            {
                var info = new BaseEdidInfo("Device EDID", "");
                WriteFileAction.WriteToXmlFile(edid, info);
                return true;
            }

            ReadToUnitForm.ShowDialog(DestinationsStoreDispatcherPair, DestinationGroupService, onChecked);
        }

        /// <summary>
        /// EDIDファイルをインポートする
        /// </summary>
        public void ImportFile()
        {
            ImportFileAction.Import();
        }

        public void ImportBaseEdidListFromZipFile()
        {
            var dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.InitialDirectory = Properties.Settings.Default.ShareZipFileDirectory;

            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            var zipFilePath = dialog.FileName;
            // Entries are kept inside the workspace folder, and an entry already there, such as one
            // of an archive imported before, is left as it is.
            var directory = Path.GetFullPath(EdidFileWorkspace.WorkspaceDirectory + Path.DirectorySeparatorChar);
            using (var archive = System.IO.Compression.ZipFile.OpenRead(zipFilePath))
            {
                foreach (var entry in archive.Entries)
                {
                    var path = Path.GetFullPath(Path.Combine(directory, entry.FullName));
                    // An empty Name marks a directory entry. Its folders are still created when a
                    // file inside it is extracted.
                    if (entry.Name == string.Empty || !path.StartsWith(directory) || File.Exists(path))
                    {
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    System.IO.Compression.ZipFileExtensions.ExtractToFile(entry, path);
                }
            }

            // Reached only when the dialog returned OK and every entry was handled without an
            // exception, so a cancelled or failed import keeps the previous folder.
            Properties.Settings.Default.ShareZipFileDirectory = Path.GetDirectoryName(zipFilePath);
            Properties.Settings.Default.Save();
        }
    }
}
