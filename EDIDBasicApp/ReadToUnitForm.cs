/*
 * A modal dialog that lists the destinations held in a shared store in a grid with Read buttons,
 * and lets the user search for them again. The grid is subscribed to the store passed in, so the
 * Update button only has to dispatch a new list under the store's ID for the grid to follow. The
 * caller's predicate and the service's ReadEdidAction go to the grid's Subscribe together with the
 * store. Callers normally use the static ShowDialog, which disposes the form once it closes.
 */
using BRIVIRIO.EDID.Infrastracture;
using ValnoLio.Generic;

namespace EDIDBasicApp;

/// <summary>
/// Reads the EDID of a unit: lists the destinations with a Read column; the EDID read goes to
/// the predicate.
/// </summary>
internal class ReadToUnitForm : Form
{
    private readonly DestinationListGridView destinationListGridView = new DestinationListGridView { Name = "destinationListGridView", Location = new Point(10, 10), Size = new Size(700, 220) };
    private readonly Button btnUpdate = new Button { Name = "btnUpdate", Text = "Update", Location = new Point(10, 240) };
    /// <summary>
    /// With DialogResult Cancel and CancelButton set, both this button and Esc end the modal loop
    /// with Cancel; the form has no OK button, so ShowDialog reports Cancel on a normal close.
    /// </summary>
    private readonly Button btnClose = new Button { Name = "btnClose", Text = "Close", Location = new Point(635, 240), DialogResult = DialogResult.Cancel };

    private StoreDispatcherPair<DestinationGroup> DestinationsStoreDispatcherPair { get; }
    private DestinationGroupService DestinationGroupService { get; }

    public ReadToUnitForm(StoreDispatcherPair<DestinationGroup> destinationsStoreDispatcherPair, DestinationGroupService destinationGroupService, Predicate<byte[]> onChecked)
    {
        DestinationsStoreDispatcherPair = destinationsStoreDispatcherPair;
        DestinationGroupService = destinationGroupService;
        Text = "Read EDID from device";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = MinimizeBox = false;
        ClientSize = new Size(720, 275);
        Controls.AddRange(new Control[] { destinationListGridView, btnUpdate, btnClose });
        CancelButton = btnClose;
        destinationListGridView.UseReadButtonColumns = true;
        // The two null arguments leave those grid hooks unset; only the store, the caller's
        // predicate and ReadEdidAction are given.
        destinationListGridView.Subscribe(destinationsStoreDispatcherPair.Store, null, onChecked, null, destinationGroupService.ReadEdidAction);
        btnUpdate.Click += btnUpdate_Click;
    }

    public static DialogResult ShowDialog(StoreDispatcherPair<DestinationGroup> destinationsStoreDispatcherPair, DestinationGroupService destinationGroupService, Predicate<byte[]> onChecked)
    {
        // The using declaration disposes the form and its controls as soon as the modal loop
        // returns.
        using var form = new ReadToUnitForm(destinationsStoreDispatcherPair, destinationGroupService, onChecked);
        return form.ShowDialog();
    }

    /// <summary>
    /// Searches again with the connection settings of the main window.
    /// </summary>
    private async void btnUpdate_Click(object sender, EventArgs e)
    {
        // The button stays disabled for the whole await, so a second click cannot start an
        // overlapping search.
        btnUpdate.Enabled = false;
        var destinations = await DestinationGroupService.DestinationGroupQuery.GetDestinationsAsync();
        // The store registers itself with its dispatcher under its own ID, so dispatching with
        // Store.ID replaces its value and raises ValueChanged for listeners such as the grid.
        DestinationsStoreDispatcherPair.Dispatcher.Dispatch(DestinationsStoreDispatcherPair.Store.ID, destinations);
        btnUpdate.Enabled = true;
    }
}
