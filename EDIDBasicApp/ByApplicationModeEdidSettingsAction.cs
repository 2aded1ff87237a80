/*
 * Forwards settings-control calls to the control registered for the current ApplicationMode.Mode,
 * so callers need not know which mode is active.
 */
namespace EDIDBasicApp
{
    using System.Collections.Generic;

    class ByApplicationModeEdidSettingsAction
    {
        Dictionary<ApplicationModeType, IEdidSettingsControl> EdidSettingsControlTable { get; } = new Dictionary<ApplicationModeType, IEdidSettingsControl>();

        public void Register(ApplicationModeType modeType, IEdidSettingsControl edidSettingsControl)
        {
            // Dictionary.Add throws if a second control is registered for the same mode.
            EdidSettingsControlTable.Add(modeType, edidSettingsControl);
        }

        public bool IfNeedCancelDiscardModification()
        {
            // Throws KeyNotFoundException if no control was registered for the current mode.
            return EdidSettingsControlTable[ApplicationMode.Mode].IfNeedCancelDiscardModification();
        }

        public void UpdateDisplayAll()
        {
            EdidSettingsControlTable[ApplicationMode.Mode].UpdateDisplayAll();
        }
    }
}
