/*
 * Keeps the stored EDID and the two editing modes in step. Switching to basic mode re-derives the
 * screen parameters from the stored EDID, and switching to advanced mode hands the stored EDID
 * bytes to the loader. Nothing is subscribed until SetEventHandler runs, and each further call
 * adds both handlers again.
 */
using ValnoLio.Generic;
using BRIVIRIO.EDIDUnsafe;
using System;

namespace EDIDBasicApp;

internal class ApplicationModeApplier
{
    private EdidParameterMatcher EdidParameterMatcher { get; set; }

    private Store<byte[]> EdidStore { get; set; }

    private EDIDLoader EDIDLoader { get; set; }

    public ApplicationModeApplier(EdidParameterMatcher edidParameterMatcher, Store<byte[]> edidStore, EDIDLoader edidLoader)
    {
        EdidParameterMatcher = edidParameterMatcher;
        EdidStore = edidStore;
        EDIDLoader = edidLoader;
    }

    public void SetEventHandler()
    {
        ApplicationMode.ChangedBasicMode += MatchEdidParameterInBasicMode;
        ApplicationMode.ChangedAdvancedMode += UpdateEdidBlock;
    }

    private void MatchEdidParameterInBasicMode(object? sender, EventArgs e)
    {
        EdidParameterMatcher.MatchFromEdid();
    }

    private void UpdateEdidBlock(object? sender, EventArgs e)
    {
        // The store is read when the event fires, so the loader gets the EDID stored most
        // recently, not the one present at construction.
        var edid = EdidStore.GetValue();
        EDIDLoader.Load(edid);
    }
}
