/*
 * Holds the process-wide application mode and raises the event for the new mode when it changes;
 * listeners subscribe to ChangedBasicMode or ChangedAdvancedMode.
 */
namespace EDIDBasicApp
{
    using System;

    static class ApplicationMode
    {
        public static ApplicationModeType Mode { get; private set; }

        public static EventHandler? ChangedBasicMode;
        public static EventHandler? ChangedAdvancedMode;

        public static void Change(ApplicationModeType mode)
        {
            // Setting the mode that is already active raises no event.
            if (Mode == mode) { return; }

            Mode = mode;
            if (Mode == ApplicationModeType.Basic) { ChangedBasicMode?.Invoke(null, new EventArgs()); }
            if (Mode == ApplicationModeType.Advanced) { ChangedAdvancedMode?.Invoke(null, new EventArgs()); }
        }
    }
}
