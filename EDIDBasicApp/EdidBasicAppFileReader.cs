namespace EDIDBasicApp
{
    using System.IO;

    using BRIVIRIO.EDID.Application;
    using BRIVIRIO.EDID.Infrastracture;

    class EdidBasicAppFileReader
    {
        EDIDFileReader Reader { get; set; } = new EDIDFileReader();
        CopyEdidReader CopyEdidReader { get; set; } = new CopyEdidReader();
        EDIDEditorFileReader2 EDIDEditorFileReader2 { get; set; } = new EDIDEditorFileReader2();

        public BaseEdid ReadBaseEdid(string path)
        {
            // The editor format is tried first; on a format error, or a file that is not XML, the
            // file falls back to a bank or raw read.
            BaseEdid baseEdid;
            try
            {
                baseEdid = EDIDEditorFileReader2.Read(path);
            }
            catch (System.Exception e) when (e is FileFormatException || e is System.Xml.XmlException)
            {
                var copyEdid = Read(path);
                if (copyEdid == null) { return null!; }

                // The fallback carries the file path and an empty string for the remaining field.
                return BaseEdid.Create(copyEdid, path, string.Empty);
            }

            return baseEdid;
        }

        public CopyEdid Read(string path)
        {
            CopyEdid copyEdid;

            // An XML file that fails as a bank still falls through to the raw reader.
            if (TryLoadAsEdidBank(path, out copyEdid)) { return copyEdid; }

            byte[] edidBytes;
            try
            {
                edidBytes = Reader.Read(path);
                // The file's last write time and its name without extension become the entry's
                // time and name.
                var lastWriteTime = File.GetLastWriteTime(path);
                var name = Path.GetFileNameWithoutExtension(path);

                copyEdid = new CopyEdid(lastWriteTime, name, edidBytes);
            }
            catch (System.Exception e) when (e is FileFormatException || e is System.Xml.XmlException)
            {
                // Files the raw reader rejects, such as a zip kept in the folder, are skipped by
                // returning null.
                return null!;
            }

            return copyEdid;
        }

        bool TryLoadAsEdidBank(string path, out CopyEdid copyEdid)
        {
            var extension = Path.GetExtension(path);
            if (extension != ".xml")
            {
                copyEdid = null!;
                return false;
            }

            copyEdid = CopyEdidReader.Read(path);
            return copyEdid is not null;
        }
    }
}
