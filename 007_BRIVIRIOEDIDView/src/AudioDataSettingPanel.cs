using BRIVIRIO.EDIDUnsafe;
using ValnoLio;

namespace BRIVIRIO.EDIDView
{
    /// <summary>
    /// Edits the format-dependent value of a short audio descriptor; format, channels and sample
    /// rates stay as they are.
    /// </summary>
    public class AudioDataSettingPanel : UserControl, IEDIDSettingPanel, IUpdateDisplay
    {
        private readonly Label lblType = new Label { Name = "lblType", Location = new Point(10, 10), AutoSize = true };
        private readonly AudioFormatCodeDependentValuePanel dependentValuePanel = new AudioFormatCodeDependentValuePanel { Location = new Point(10, 40) };

        private EDIDBlock EDID { get; set; }
        private Dispatcher Dispatcher { get; set; }
        private string Path { get; set; }

        public AudioDataSettingPanel()
        {
            Controls.AddRange(new Control[] { lblType, dependentValuePanel });
            Size = new Size(650, 360);
        }

        public void Subscribe(EDIDBlock edid, Dispatcher dispatcher, string path)
        {
            EDID = edid;
            Dispatcher = dispatcher;
            Path = path;
            UpdateDisplay();
        }

        public void UpdateDisplay()
        {
            var audio = GetAudioData();
            lblType.Text = $"{audio.Type.ToDisplayText()}, {audio.MaxNumberOfChannels} ch";
            dependentValuePanel.SetDependentValue(audio.Type, audio.AudioFormatCodeDependentValue);
        }

        public bool ValidateInputParameter()
        {
            return dependentValuePanel.ValidateInputParameter();
        }

        public void ApplySetting()
        {
            if (!ValidateInputParameter())
            {
                throw new UIInputValueException();
            }
            var old = GetAudioData();
            Dispatcher.Dispatch(Path, new AudioData(old.Type, old.SamplingRates, old.MaxNumberOfChannels, dependentValuePanel.GetAudioCodeDependentValue()));
        }

        private AudioData GetAudioData()
        {
            return (AudioData)EDID.GetValue(Path);
        }
    }
}
