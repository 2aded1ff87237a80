/*
 * Loads the audio descriptor stored at Path into a label and a dependent-value editor, and writes
 * an edited copy back through Dispatcher. UpdateDisplay must run before editing so the editor
 * shows the panel for this format.
 */
using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDView
{
    /// <summary>
    /// Edits the format-dependent value of a short audio descriptor; format, channels and sample
    /// rates stay as they are.
    /// </summary>
    public class AudioDataSettingPanel : EDIDItemSettingPanel
    {
        private readonly Label lblType = new Label { Name = "lblType", Location = new Point(10, 10), AutoSize = true };
        private readonly AudioFormatCodeDependentValuePanel dependentValuePanel = new AudioFormatCodeDependentValuePanel { Location = new Point(10, 40) };

        public AudioDataSettingPanel()
        {
            Controls.AddRange(new Control[] { lblType, dependentValuePanel });
            Size = new Size(650, 360);
        }

        public override void UpdateDisplay()
        {
            var audio = GetAudioData();
            lblType.Text = $"{audio.Type.ToDisplayText()}, {audio.MaxNumberOfChannels} ch";
            // Loading through SetDependentValue does not raise the editor's ValueChanged.
            dependentValuePanel.SetDependentValue(audio.Type, audio.AudioFormatCodeDependentValue);
        }

        public override bool ValidateInputParameter()
        {
            return dependentValuePanel.ValidateInputParameter();
        }

        public override void ApplySetting()
        {
            if (!ValidateInputParameter())
            {
                throw new UIInputValueException();
            }
            // The stored value is read again at apply time, so the unchanged fields come from what
            // is stored now.
            var old = GetAudioData();
            Dispatcher.Dispatch(Path, new AudioData(old.Type, old.SamplingRates, old.MaxNumberOfChannels, dependentValuePanel.GetAudioCodeDependentValue()));
        }

        private AudioData GetAudioData()
        {
            // The cast throws if the value at Path is not AudioData.
            return (AudioData)EDID.GetValue(Path);
        }
    }
}
