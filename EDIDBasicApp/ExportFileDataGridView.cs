/*
 * Shows EDID entries in a grid where only the file name can be edited before export. SetObject
 * turns each BaseEdid into a row object whose file name starts as its title, rebuilds the three
 * columns and binds the list through a BindingSource. GetObject wraps that same bound list, so
 * file names typed into the grid come back with their EDID bytes. A click starts editing at once,
 * and editing controls are passed to ShowEditingControl.
 */
using BRIVIRIO.EDID.Application;
using System.Collections.ObjectModel;

namespace EDIDBasicApp;

partial class ExportFileDataGridView : DataGridView
{
    private BindingSource BindingSource { get; set; } = new BindingSource();

    public ExportFileDataGridView()
    {
        RowHeadersVisible = false;
        AllowUserToAddRows = false;
        AllowUserToDeleteRows = false;
        AllowUserToResizeColumns = false;
        AllowUserToResizeRows = false;
        AutoGenerateColumns = false;
        AllowUserToOrderColumns = false;
        EditMode = DataGridViewEditMode.EditOnEnter;

        // With EditOnEnter, this lets one click open the file name cell for editing; the read-only
        // columns still refuse the edit.
        CellClick += (object? sender, DataGridViewCellEventArgs e) =>
        {
            BeginEdit(false);
        };

        EditingControlShowing += ShowEditingControl;
    }

    /// <summary>
    /// 設定を行う
    /// </summary>
    /// <param name="baseEdids"></param>
    public void SetObject(IEnumerable<BaseEdid> baseEdids)
    {
        var item = baseEdids.Select(s => new ExportFileDataGridViewRowObject(s.Info.Title, s.DateTime, s.Info.Title, s.Edid)).ToList();

        // Clearing first keeps repeated SetObject calls from stacking duplicate columns; with
        // AutoGenerateColumns off, only these three appear.
        Columns.Clear();
        Columns.Add(GetTitleColumn());
        Columns.Add(GetDateTimeColumn());
        Columns.Add(GetFileNameColumn());
        BindingSource.DataSource = item;
        DataSource = BindingSource;
    }

    /// <summary>
    /// 設定したデータを取得する
    /// </summary>
    /// <returns></returns>
    public ReadOnlyCollection<ExportFileDataGridViewRowObject> GetObject() => new((IList<ExportFileDataGridViewRowObject>)BindingSource.DataSource);

    /// <summary>
    /// タイトルカラム
    /// </summary>
    private DataGridViewColumn GetTitleColumn() => new DataGridViewTextBoxColumn()
    {
        ReadOnly = true,
        HeaderText = "Title",
        DataPropertyName = "Title",
        Width = 300
    };

    /// <summary>
    /// 日付のカラム
    /// </summary>
    private DataGridViewColumn GetDateTimeColumn() => new DataGridViewTextBoxColumn()
    {
        ReadOnly = true,
        HeaderText = "DateTime",
        DataPropertyName = "DateTime",
        Width = 120
    };

    /// <summary>
    /// ファイル名のカラム
    /// </summary>
    private DataGridViewColumn GetFileNameColumn() => new DataGridViewTextBoxColumn()
    {
        ReadOnly = false,
        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
        Name = "File name",
        HeaderText = "File name",
        DataPropertyName = "FileName"
    };
}

/// <summary>
/// Export時のファイル日付の表示セットのクラス
/// </summary>
class ExportFileDataGridViewRowObject(string title, DateTime dateTime, string fileName, byte[] edid)
{
    public string Title { get; init; } = title;
    /// <summary>
    /// Stored as text, formatted with the current culture when the row is built.
    /// </summary>
    public string DateTime { get; init; } = dateTime.ToString();
    /// <summary>
    /// This is the only settable property, so grid edits to the file name column land here.
    /// </summary>
    public string FileName { get; set; } = fileName;
    public byte[] Edid { get; init; } = edid;
}
