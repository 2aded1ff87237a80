/*
 * Settings controls implement this so callers can guard pending edits and refresh their display.
 */
namespace EDIDBasicApp;

internal interface IEdidSettingsControl
{
    /// <summary>
    /// 是否取消丢弃修改，如果当前Control的正在选择的Item（右侧控件）状态不正常，那么就会弹框确认，然后返回true
    /// </summary>
    bool IfNeedCancelDiscardModification();

    void UpdateDisplayAll();
}
