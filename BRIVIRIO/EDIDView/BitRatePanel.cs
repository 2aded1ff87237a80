/*
 * Edits the bit-rate value as three checkboxes, one per bit: 0x01 is 16bit, 0x02 is 20bit and 0x04
 * is 24bit. SetDependentValue and GetDependentValue convert between the integer and the boxes. Any
 * box the user toggles raises ValueChanged.
 */
namespace BRIVIRIO.EDIDView
{
    public partial class BitRatePanel : UserControl
    {
        public event EventHandler ValueChanged;
        public BitRatePanel()
        {
            InitializeComponent();
            this.SetEventHander();
        }


        /// <summary>
        /// Handlers are detached while the boxes are cleared and set, so loading a value raises no
        /// ValueChanged. Bits above 0x04 are ignored: 13 (0x0D) checks 16bit and 24bit, and reads
        /// back as 5.
        /// </summary>
        public void SetDependentValue(int dependentValue)
        {
            this.RemoveEvenHander();
            this.SetFalse();

            if ((dependentValue & 0x01) != 0)
            {
                chk16bit.Checked = true;
            }
            if ((dependentValue & 0x02) != 0)
            {
                chk20bit.Checked = true;
            }
            if ((dependentValue & 0x04) != 0)
            {
                chk24bit.Checked = true;
            }
            this.SetEventHander();
        }


        /// <summary>
        /// Sums the weight of each checked box, so 16bit and 20bit give 1 + 2 = 3. The result
        /// always lies from 0 to 7.
        /// </summary>
        public int GetDependentValue()
        {
            int result = 0;
            if (this.chk16bit.Checked)
            {
                result += 1;
            }
            if (this.chk20bit.Checked)
            {
                result += 2;
            }
            if (this.chk24bit.Checked)
            {
                result += 4;
            }
            return result;
        }


        private void BitRatePanel_Load(object sender, EventArgs e)
        {

        }

        private void SetFalse()
        {
            this.chk16bit.Checked = false;
            this.chk20bit.Checked = false;
            this.chk24bit.Checked = false;
        }

        /// <summary>
        /// Removing first keeps repeated calls from adding a second handler to each box.
        /// </summary>
        private void SetEventHander()
        {
            this.RemoveEvenHander();
            this.chk16bit.CheckedChanged += new EventHandler(this.InputChanged);
            this.chk20bit.CheckedChanged += new EventHandler(this.InputChanged);
            this.chk24bit.CheckedChanged += new EventHandler(this.InputChanged);
        }
        private void RemoveEvenHander()
        {
            this.chk16bit.CheckedChanged -= new EventHandler(this.InputChanged);
            this.chk20bit.CheckedChanged -= new EventHandler(this.InputChanged);
            this.chk24bit.CheckedChanged -= new EventHandler(this.InputChanged);
        }
        private void InputChanged(object? sender, EventArgs e)
        {
            if (this.ValueChanged !=null)
            {
                this.ValueChanged(this, e);
            }
        }
    }
}
