/*
 * Edits the audio-format-dependent value as a number in a text box, with an upper bound chosen by
 * the audio type. SetType stores the type, shows the range in lblRange, limits the text length to
 * the number of digits in the maximum and resets the text to "0". Validation and GetDependentValue
 * later check the text against the same maximum. Text edits raise ValueChanged.
 */
using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDView
{
    public partial class DependentValueBasicPanel : UserControl
    {
        public event EventHandler ValueChanged;

        /// <summary>
        /// Holds the type passed to SetType and selects the maximum that ValidateDependentValue
        /// checks against.
        /// </summary>
        private AudioDataType Type { get; set; }
        public DependentValueBasicPanel()
        {
            this.InitializeComponent();
            this.SetEventHander();
        }

        /// <summary>
        /// Reassigning the text with handlers attached raises ValueChanged if the text was not
        /// already "0".
        /// </summary>
        public void SetType(AudioDataType type)
        {
            this.Type = type;
            this.SetValueRangeLabel(type);
            this.SetMaxiLengthValueTextBox(type);

            this.txtDependentValue.Text = "0";
        }

        public void SetDependentValue(int dependentValue)
        {
            this.txtDependentValue.Text = dependentValue.ToString();
        }

        /// <summary>
        /// Parses only text that TryParse has just accepted during validation. Invalid text throws
        /// UIInputValueException instead.
        /// </summary>
        public int GetDependentValue()
        {
            if (this.ValidateInputParameter() == false)
            {
                throw new UIInputValueException();
            }
            return int.Parse(this.txtDependentValue.Text);
        }


        public bool ValidateInputParameter()
        {
            if (this.ValidateDependentValue() == false)
            {
                return false;
            }
            return true;
        }




        private void DependentvalueBasicPanel_Load(object sender, EventArgs e)
        {




        }

        /// <summary>
        /// Accepts an integer from 0 up to the type's maximum. Example: with AudioCodeF8 the
        /// maximum is 255, so "255" passes, "256" and "-1" fail, and "abc" fails TryParse.
        /// </summary>
        private bool ValidateDependentValue()
        {
            int value;
            if(int.TryParse(this.txtDependentValue.Text, out value) == false)
            {
                return false;
            }

            if (value < 0)
            {
                return false;
            }

            if (this.GetMaxumumFromType(this.Type) < value)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Types that match no case get the same maximum of 7 as the last group.
        /// </summary>
        private int GetMaxumumFromType(AudioDataType type)
        {
            int value;
            switch (type)
            {
            case AudioDataType.AudioCodeF1:
            case AudioDataType.AudioCodeF2:

            case AudioDataType.AudioCodeF3:

            case AudioDataType.AudioCodeF4:
            case AudioDataType.AudioCodeF5:
            case AudioDataType.AudioCodeF6:
            case AudioDataType.AudioCodeF7:
                value = 0x7F8;
                break;

            case AudioDataType.AudioCodeF8:
            case AudioDataType.AudioCodeF9:
            case AudioDataType.AudioCodeF10:
            case AudioDataType.AudioCodeF11:
            case AudioDataType.AudioCodeF12:
                value = 0xff;
                break;

            case AudioDataType.AudioCodeF13:
            case AudioDataType.AudioCodeF14:
            case AudioDataType.AudioCodeF15:
            case AudioDataType.AudioCodeF16:
            case AudioDataType.AudioCodeF18:
            case AudioDataType.AudioCodeF19:
            case AudioDataType.AudioCodeF20:
            case AudioDataType.AudioCodeF21:
                value = 0x07;
                break;

            default:
                value = 0x07;
                break;
            }

            return value;
        }

        private void SetValueRangeLabel(AudioDataType type)
        {
            this.lblRange.Text = "(0-" + this.GetMaxumumFromType(type).ToString() + ")";
        }

        /// <summary>
        /// The limit is the digit count of the maximum: 2040 (0x7F8) gives 4, 255 gives 3 and 7
        /// gives 1. Within that length "9999" can still be typed, and only validation rejects it.
        /// </summary>
        private void SetMaxiLengthValueTextBox(AudioDataType type)
        {
            int length = this.GetMaxumumFromType(type).ToString().Length;
            this.txtDependentValue.MaxLength = length;
        }

        private void lblRange_Click(object sender, EventArgs e)
        {

        }

        private void SetEventHander()
        {
            this.RemoveEvenHander();
            this.txtDependentValue.TextChanged += new EventHandler(this.InputChanged);
        }
        private void RemoveEvenHander()
        {
            this.txtDependentValue.TextChanged -= new EventHandler(this.InputChanged);
        }
        private void InputChanged(object? sender, EventArgs e)
        {
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, e);
            }
        }
    }
}
