using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDView
{
    /// <summary>
    /// Edits the video input definition of the basic display parameters with the digital or the
    /// analog panel; the other parameters stay as they are.
    /// </summary>
    public class VideoInputDefinitionSettingPanel : EDIDItemSettingPanel
    {
        private readonly RadioButton optDigital = new RadioButton { Name = "optDigital", Text = "Digital", Location = new Point(10, 10), AutoSize = true };
        private readonly RadioButton optAnalog = new RadioButton { Name = "optAnalog", Text = "Analog", Location = new Point(110, 10), AutoSize = true };
        private readonly VideoInputDifinitionDigitalPanel digitalPanel = new VideoInputDifinitionDigitalPanel { Location = new Point(10, 40) };
        private readonly VideoInputDifinitionAnalogPanel analogPanel = new VideoInputDifinitionAnalogPanel { Location = new Point(10, 40) };

        public VideoInputDefinitionSettingPanel()
        {
            Controls.AddRange(new Control[] { optDigital, optAnalog, digitalPanel, analogPanel });
            optDigital.CheckedChanged += (sender, e) => ChangeVisiblePanel();
            Size = new Size(450, 210);
        }

        public override void UpdateDisplay()
        {
            var definition = GetParameter().VideoInputDefinition;
            optDigital.Checked = definition.Type == SignalType.Digital;
            optAnalog.Checked = !optDigital.Checked;
            digitalPanel.CompatibleDFP1_X = definition.IsCompatibleDFP1_x;
            analogPanel.SignalLevelStandard = definition.SignalLevelStandard;
            analogPanel.IsSetup = definition.IsSetup;
            analogPanel.IsSupportSeparateSync = definition.IsSupportSeparateSync;
            analogPanel.IsSupportCompositeSync = definition.IsSupportCompositeSync;
            analogPanel.IsSupportSyncOnGreen = definition.IsSupportSyncOnGreen;
            analogPanel.IsSupportSerrationOfVsync = definition.IsSupportSerrationOfVsync;
            ChangeVisiblePanel();
        }

        public override bool ValidateInputParameter()
        {
            return true;
        }

        public override void ApplySetting()
        {
            var definition = optDigital.Checked
                ? VideoInputDefinition.CreateDigital(digitalPanel.CompatibleDFP1_X)
                : VideoInputDefinition.CreateAnalog(analogPanel.SignalLevelStandard, analogPanel.IsSetup, analogPanel.IsSupportSeparateSync,
                    analogPanel.IsSupportCompositeSync, analogPanel.IsSupportSyncOnGreen, analogPanel.IsSupportSerrationOfVsync);
            var old = GetParameter();
            Dispatcher.Dispatch(Path, new BasicDisplayParameter(definition, old.HorizontalImageSizeMax, old.VerticalImageSizeMax, old.Gamma, old.FeatureSupport));
        }

        private BasicDisplayParameter GetParameter()
        {
            return (BasicDisplayParameter)EDID.GetValue(Path);
        }

        private void ChangeVisiblePanel()
        {
            digitalPanel.Visible = optDigital.Checked;
            analogPanel.Visible = !optDigital.Checked;
        }
    }
}
