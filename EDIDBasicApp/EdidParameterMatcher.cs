using BRIVIRIO.IDKEDID;
using ValnoLio.Generic;

namespace EDIDBasicApp;

internal class EdidParameterMatcher
{
    private Store<byte[]> EDIDStore { get; set; }

    private EDIDParameterDtoExtracter Extracter { get; set; } = new();

    public EdidParameterMatcher(Store<byte[]> edidStore)
    {
        EDIDStore = edidStore;
    }

    /// <summary>
    /// EDIDから値を取り出しその値をトリガーに画面のパラメータを更新する。
    /// </summary>
    public void MatchFromEdid()
    {
        var edid = EDIDStore.GetValue();
        // An EDID that basic mode cannot edit has no parameters to match; it is shown greyed.
        if (!new EDIDParameterDtoValidater().Validate(edid)) { return; }
        Extracter.Extract(edid);
    }
}
