/*
 * Shows one of two child editors for the audio-format-dependent value and passes data through to
 * it. Switch hides both, shows the panel that matches the audio type, records it in shownPanel
 * and, for the basic panel, passes the type on so it can set its range. SetDependentValue writes
 * the value into the shown panel, and GetAudioCodeDependentValue and ValidateInputParameter read
 * from it. Both children's ValueChanged events are re-raised as this control's ValueChanged, with
 * this control as the sender.
 */
using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDView
{
    public partial class AudioFormatCodeDependentValuePanel : UserControl
    {
        public event EventHandler ValueChanged;

        // The child panel Switch showed. Its Visible reads false while this control is not shown.
        private Control shownPanel;

        public AudioFormatCodeDependentValuePanel()
        {
            InitializeComponent();
            this.SetEventHandler();
        }

        /// <summary>
        /// Choosing a type also resets the basic panel's text to "0", which can raise ValueChanged
        /// while handlers are attached. A type that matches no case leaves both panels hidden and
        /// shownPanel null.
        /// </summary>
        public void Switch(AudioDataType type)
        {
            this.HiddenControls();

            switch(type)
            {
            case AudioDataType.AudioCodeF0:
                this.ShowPanel(this.bitRatePanel1);
                break;
            case AudioDataType.AudioCodeF1:
            case AudioDataType.AudioCodeF2:
            case AudioDataType.AudioCodeF3:
            case AudioDataType.AudioCodeF4:
            case AudioDataType.AudioCodeF5:
            case AudioDataType.AudioCodeF6:
            case AudioDataType.AudioCodeF7:
            case AudioDataType.AudioCodeF8:
            case AudioDataType.AudioCodeF9:
            case AudioDataType.AudioCodeF10:
            case AudioDataType.AudioCodeF11:
            case AudioDataType.AudioCodeF12:
            case AudioDataType.AudioCodeF13:
            case AudioDataType.AudioCodeF14:
            case AudioDataType.AudioCodeF15:
            case AudioDataType.AudioCodeF16:
            case AudioDataType.AudioCodeF18:
            case AudioDataType.AudioCodeF19:
            case AudioDataType.AudioCodeF20:
            case AudioDataType.AudioCodeF21:
                this.ShowPanel(this.dependentvalueBasicPanel1);
                break;
            case AudioDataType.AudioCodeF22:
                this.ShowPanel(this.bitRatePanel1);
                break;
            case AudioDataType.AudioCodeF23:
                this.ShowPanel(this.dependentvalueBasicPanel1);
                break;

            }

            // This runs after ShowPanel, so only the basic panel gets the type; it sets the range
            // label, the text length limit and the validation maximum.
            if (this.shownPanel == this.dependentvalueBasicPanel1)
            {
                this.dependentvalueBasicPanel1.SetType(type);
            }
        }

        /// <summary>
        /// Handlers are detached first so the type switch and the value load raise no ValueChanged;
        /// they are reattached at the end. Example: type AudioCodeF0 with value 5 checks the 16bit
        /// and 24bit boxes.
        /// </summary>
        public void SetDependentValue(AudioDataType type, int dependentValue)
        {
            this.RemoveEventHandler();
            this.Switch(type);

            if (this.shownPanel == this.bitRatePanel1)
            {
                this.bitRatePanel1.SetDependentValue(dependentValue);
            }else if(this.shownPanel == this.dependentvalueBasicPanel1)
            {
                this.dependentvalueBasicPanel1.SetDependentValue(dependentValue);
            }
            this.SetEventHandler();
        }

        /// <summary>
        /// Reads only from the shown panel, and returns 0 when none is shown. The basic panel
        /// throws UIInputValueException on invalid text, so call ValidateInputParameter first.
        /// </summary>
        public int GetAudioCodeDependentValue()
        {

            if (this.shownPanel == this.bitRatePanel1)
            {
                return this.bitRatePanel1.GetDependentValue();
            }
            else if (this.shownPanel == this.dependentvalueBasicPanel1)
            {
                return this.dependentvalueBasicPanel1.GetDependentValue();
            }
            return 0;

        }


        /// <summary>
        /// Only the basic panel holds free text, so the bit-rate checkboxes, or no shown panel,
        /// always count as valid.
        /// </summary>
        public bool ValidateInputParameter()
        {
            if (this.shownPanel == this.dependentvalueBasicPanel1)
            {
                return this.dependentvalueBasicPanel1.ValidateInputParameter();
            }
            else
            {
                return true;
            }
        }

        private void HiddenControls()
        {
            this.bitRatePanel1.Visible = false;
            this.dependentvalueBasicPanel1.Visible = false;
            this.shownPanel = null;
        }

        private void ShowPanel(Control panel)
        {
            panel.Visible = true;
            this.shownPanel = panel;
        }

        private void AudioFormatCodeDependentValuePanel_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Removing first means repeated calls never subscribe twice, because removing a delegate
        /// with the same target and method drops the earlier subscription.
        /// </summary>
        private void SetEventHandler()
        {
            this.RemoveEventHandler();
            this.bitRatePanel1.ValueChanged += new EventHandler(this.RaiseValueChanged);
            this.dependentvalueBasicPanel1.ValueChanged += new EventHandler(this.RaiseValueChanged);

        }

        private void RemoveEventHandler()
        {

            this.bitRatePanel1.ValueChanged -= new EventHandler(this.RaiseValueChanged);
            this.dependentvalueBasicPanel1.ValueChanged -= new EventHandler(this.RaiseValueChanged);
        }

        private void RaiseValueChanged(object sender, EventArgs e)
        {
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, e);
            }
        }
    }
}
