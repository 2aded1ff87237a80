/*
 * Holds the tool's fixed name and release details as read-only instance fields, so callers must
 * create an instance to read them.
 */
using System;

namespace BRIVIRIO.EDIDConfigurator
{
    public class ApplicationAbout
    {
        public readonly String Name = "EDID Configuration Tool";
        public readonly String Version = "1.40";
        public readonly String Revision = "R1";
        public readonly String Date = "2025/01/10";
    }

}
