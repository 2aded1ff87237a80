using System.Reflection;
using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDView
{
    /// <summary>
    /// Shows an item's bytes in hex and applies changed bytes through the value type's own
    /// Create; an item whose type has none is shown read-only.
    /// </summary>
    public class BytesSettingPanel : EDIDItemSettingPanel
    {
        private readonly TextBox txtBytes = new TextBox { Name = "txtBytes", Multiline = true, ScrollBars = ScrollBars.Vertical, Location = new Point(10, 10), Size = new Size(420, 160), Font = new Font(FontFamily.GenericMonospace, 9f) };

        public BytesSettingPanel()
        {
            Controls.Add(txtBytes);
            Size = new Size(450, 190);
        }

        public override void UpdateDisplay()
        {
            var value = EDID.GetValue(Path);
            var bytes = value as byte[] ?? (value as IBytesConvertible)?.ToBytes() ?? new byte[0];
            txtBytes.Text = BitConverter.ToString(bytes).Replace("-", " ");
            txtBytes.ReadOnly = !(value is byte[]) && GetCreate(value.GetType()) == null;
        }

        public override bool ValidateInputParameter()
        {
            return TryCreate(out _);
        }

        public override void ApplySetting()
        {
            if (!TryCreate(out var value))
            {
                throw new UIInputValueException();
            }
            Dispatcher.Dispatch(Path, value);
        }

        /// <summary>
        /// The new value from the text: the same number of bytes as the item has, and a value that
        /// validates where its type can tell.
        /// </summary>
        private bool TryCreate(out object value)
        {
            value = null;
            var old = EDID.GetValue(Path);
            var oldLength = (old as byte[] ?? ((IBytesConvertible)old).ToBytes()).Length;
            var tokens = txtBytes.Text.Split(new[] { ' ', '\r', '\n', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length != oldLength || tokens.Any(s => s.Length > 2 || !s.All(Uri.IsHexDigit)))
            {
                return false;
            }
            var bytes = tokens.Select(s => Convert.ToByte(s, 16)).ToArray();
            if (old is byte[])
            {
                value = bytes;
                return true;
            }
            var create = GetCreate(old.GetType());
            if (create == null)
            {
                return false;
            }
            try
            {
                value = create.GetParameters()[0].ParameterType == typeof(byte) ? create.Invoke(null, new object[] { bytes[0] }) : create.Invoke(null, new object[] { bytes });
            }
            catch (TargetInvocationException)
            {
                return false;
            }
            return !(value is IValidatableValid validatable) || validatable.ValidateValid();
        }

        private static MethodInfo GetCreate(Type type)
        {
            return type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(s => s.Name == "Create" && s.GetParameters().Length == 1
                && (s.GetParameters()[0].ParameterType == typeof(byte[]) || s.GetParameters()[0].ParameterType == typeof(byte)));
        }
    }
}
