using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDView
{
    /// <summary>
    /// Names the block item a tree node stands for by its full path, e.g. "EDID,BaseBlock,CheckSum".
    /// </summary>
    public record DisplaySwitcherKey(string Path);

    /// <summary>
    /// An editor of one block item: shows the item at path and applies its input through the
    /// dispatcher.
    /// </summary>
    public interface IEDIDSettingPanel
    {
        void Subscribe(EDIDBlock edid, ValnoLio.Dispatcher dispatcher, string path);

        bool ValidateInputParameter();

        /// <summary>
        /// Throws UIInputValueException for input that does not validate.
        /// </summary>
        void ApplySetting();
    }

    /// <summary>
    /// An editor of the block item at Path; Subscribe shows the item.
    /// </summary>
    public abstract class EDIDItemSettingPanel : UserControl, IEDIDSettingPanel, IUpdateDisplay
    {
        protected EDIDBlock EDID { get; private set; }
        protected ValnoLio.Dispatcher Dispatcher { get; private set; }
        protected string Path { get; private set; }

        public void Subscribe(EDIDBlock edid, ValnoLio.Dispatcher dispatcher, string path)
        {
            EDID = edid;
            Dispatcher = dispatcher;
            Path = path;
            UpdateDisplay();
        }

        public abstract void UpdateDisplay();

        public abstract bool ValidateInputParameter();

        public abstract void ApplySetting();
    }

    public interface IUpdateDisplay
    {
        void UpdateDisplay();
    }

    public interface IReadOnly
    {
        bool ReadOnly { get; set; }
    }

    /// <summary>
    /// Input in an editor that cannot be applied.
    /// </summary>
    public class UIInputValueException : Exception
    {
        public UIInputValueException() : base()
        {
        }
    }
}
