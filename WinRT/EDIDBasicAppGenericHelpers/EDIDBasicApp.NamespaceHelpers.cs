/*
 * Registers two type lookups with the WinRT ComWrappers support when the module loads, so that
 * three listed types are exposed to COM as IDisposable. It also defines two detail classes that
 * each report one COM interface entry. LookupVtableEntries and LookupRuntimeClassName match the
 * same three full type names, and both return null for any other type.
 */
namespace WinRT.EDIDBasicAppGenericHelpers
{
    internal static class GlobalVtableLookup
    {
        /// <summary>
        /// ModuleInitializer makes this method run once when the module loads, before other code in
        /// it uses these lookups.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void InitializeGlobalVtableLookup()
        {
            global::WinRT.ComWrappersSupport.RegisterTypeComInterfaceEntriesLookup(
                LookupVtableEntries);
global::WinRT.ComWrappersSupport.RegisterTypeRuntimeClassNameLookup(
                LookupRuntimeClassName);
        }
        private static global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[] LookupVtableEntries(global::System.Type type)
        {
            string typeFullName = type.ToString();
            // Matching compares the exact full type name, so a derived type with another name gets
            // no entry.
            if (typeFullName == "System.Windows.Forms.DataGridViewTextBoxColumn" ||typeFullName == "System.ComponentModel.Container" ||typeFullName == "System.Windows.Forms.DataGridViewButtonColumn" )
            {
return new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[]{new (){IID = global::ABI.System.IDisposableMethods.IID,Vtable = global::ABI.System.IDisposableMethods.AbiToProjectionVftablePtr }};
            }
            return null;
        }
        private static string LookupRuntimeClassName(global::System.Type type)
        {
            string typeFullName = type.ToString();
            if (typeFullName == "System.Windows.Forms.DataGridViewTextBoxColumn" ||typeFullName == "System.ComponentModel.Container" ||typeFullName == "System.Windows.Forms.DataGridViewButtonColumn" )
            {
// IClosable is the Windows Runtime name for the IDisposable interface whose entry
// LookupVtableEntries returns for the same three types.
return "Windows.Foundation.IClosable";
            }
            return null;
        }
    }
}

namespace WinRT.EDIDBasicAppVtableClasses
{
    /// <summary>
    /// Exposes IDisposable as its single COM interface entry.
    /// </summary>
    internal sealed class EDIDBasicApp_ConnectSettingFormWinRTTypeDetails : global::WinRT.IWinRTExposedTypeDetails
    {
        public global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[] GetExposedInterfaces()
        {
            return new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[]{new (){IID = global::ABI.System.IDisposableMethods.IID,Vtable = global::ABI.System.IDisposableMethods.AbiToProjectionVftablePtr }};
        }
    }

    /// <summary>
    /// Exposes INotifyPropertyChanged as its single COM interface entry, so property-change
    /// notification is reachable through COM.
    /// </summary>
    internal sealed class EDIDBasicApp_Properties_SettingsWinRTTypeDetails : global::WinRT.IWinRTExposedTypeDetails
    {
        public global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[] GetExposedInterfaces()
        {
            return new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[]{new (){IID = global::ABI.System.ComponentModel.INotifyPropertyChangedMethods.IID,Vtable = global::ABI.System.ComponentModel.INotifyPropertyChangedMethods.AbiToProjectionVftablePtr }};
        }
    }
}
