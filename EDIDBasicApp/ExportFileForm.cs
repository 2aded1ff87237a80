/*
 * Lets the user export a set of EDIDs shown in a grid, one file per row, as binary (.bin) or
 * command (.txt) files in a chosen folder. The static ShowDialog builds the form, hands the EDIDs
 * to Subscribe, and shows it modally. Export reads the rows back from the grid, including any
 * edited file names. Each row goes to one writer method that calls WriteFileAction. Command files
 * also take the product and number (1 to 8) picked on the form. The destination folder is restored
 * from and saved to application settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Windows.Forms;

using BRIVIRIO;
using BRIVIRIO.EDID;
using BRIVIRIO.EDID.Application;

using EDIDBasicApp.Properties;

namespace EDIDBasicApp;

/// <summary>
/// エクスポートファイル保存フォーム.
/// </summary>
public partial class ExportFileForm : Form
{
	/// <summary>
	/// One writer instance serves both the binary and the command export paths.
	/// </summary>
	private readonly WriteFileAction _writeFileAction = new();

	/// <summary>
	/// 編集対象のEDID群.
	/// </summary>
	private IEnumerable<BaseEdid> BaseEdids { get; set; }

	/// <summary>
	/// 選択されている制御番号.
	/// </summary>
	public int SelectedNumber => (int)numOutCh.Value;

	/// <summary>
	/// 選択されているProduct.
	/// </summary>
	public BRIVIRIO.ProductModel SelectedProduct
	{
		get
		{
			// An empty combo text or text that Parse rejects with ArgumentException both yield
			// Unknown.
			if (string.IsNullOrEmpty(cmbProduct.Text))
			{
				return BRIVIRIO.ProductModel.Unknown;
			}

			try
			{
				return BRIVIRIO.ProductModelExtension.Parse(cmbProduct.Text);
			}
			catch (ArgumentException)
			{
				return BRIVIRIO.ProductModel.Unknown;
			}
		}
	}

	/// <summary>
	/// ファイル拡張子を取得する.
	/// </summary>
	private string FileExtension => optBinaryFile.Checked ? ".bin" : ".txt";

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public ExportFileForm()
	{
		InitializeComponent();
		// Runs after InitializeComponent, which creates the controls it fills. Because the binary
		// option starts checked, the next call disables the product and number inputs.
		InitProductCombobox();
		ChangeEnabledControlByFileFormat();
		txtDestination.Text = Settings.Default.LastExportDirectory;
	}

	/// <summary>
	/// イベントの購読メソッド.
	/// </summary>
	/// <param name="baseEdids">EDID情報.</param>
	public void Subscribe(IEnumerable<BaseEdid> baseEdids)
	{
		BaseEdids = baseEdids;
		exportFileDataGridView1.SetObject(baseEdids);
	}

	/// <summary>
	/// ダイアログを開く.
	/// </summary>
	/// <param name="baseEdids">EDID情報.</param>
	/// <returns>ダイアログの値.</returns>
	public static DialogResult ShowDialog(IEnumerable<BaseEdid> baseEdids)
	{
		using ExportFileForm form = new();
		form.Subscribe(baseEdids);
		return form.ShowDialog();
	}

	#region イベントハンドラ
	private void btnExport_Click(object sender, EventArgs e)
	{
		try
		{
			var rowObjects = exportFileDataGridView1.GetObject();

			// A file that is not written ends the export with the error box below.
			if (optBinaryFile.Checked && !WriteToBinaryFiles(rowObjects))
			{
				throw new IOException();
			}
			else if (optCommandFile.Checked && !WriteCommandFiles(rowObjects))
			{
				throw new IOException();
			}

			EDIDConfiguratorMessageBox.ShowCompleteExportFile();
		}
		catch (Exception ex)
		{
			if (ex is IOException
				|| ex is SecurityException
				|| ex is UnauthorizedAccessException)
			{
				_ = MessageBox.Show(
					Resources.IllegalValue,
					Resources.ApplicationName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return;
			}

			// Any other exception type goes on to the caller.
			throw;
		}
	}

	private bool WriteToBinaryFiles(IEnumerable<ExportFileDataGridViewRowObject> rowObjects)
	{
		foreach (ExportFileDataGridViewRowObject rowObject in rowObjects)
		{
			// For example, destination "out" and file name "edid1" with binary selected give
			// "out\edid1.bin".
			string path = Path.Combine(txtDestination.Text, rowObject.FileName + FileExtension);
			if (_writeFileAction.WriteToBinaryFile(path, rowObject.Edid) != WriteFileActionResult.Completed)
			{
				return false;
			}
		}

		return true;
	}

	private bool WriteCommandFiles(IEnumerable<ExportFileDataGridViewRowObject> rowObjects)
	{
		foreach (ExportFileDataGridViewRowObject rowObject in rowObjects)
		{
			string path = Path.Combine(txtDestination.Text, rowObject.FileName + FileExtension);
			// Every row gets the same product and number, read from the form at write time.
			if (_writeFileAction.WriteToCommandFile(path, SelectedProduct, SelectedNumber, rowObject.Edid) != WriteFileActionResult.Completed)
			{
				return false;
			}
		}

		return true;
	}

	private void btnCancel_Click(object sender, EventArgs e)
	{
		Close();
	}
	#endregion

	private void ChangeEnabledControlByFileFormat()
	{
		// Only the binary option's CheckedChanged calls this. Since both options share one group
		// box, switching either one fires it.
		bool isCommandFile = optCommandFile.Checked;
		lblProduct.Enabled = isCommandFile;
		cmbProduct.Enabled = isCommandFile;
		lblNumber.Enabled = isCommandFile;
		numOutCh.Enabled = isCommandFile;
	}

	private void InitProductCombobox()
	{
		cmbProduct.Items.Clear();
		// "Default" is always index 0, followed by the allowed models in enum order.
		_ = cmbProduct.Items.Add("Default");

		// 使用可能な製品のみ追加する
		foreach (ProductModel product in Enum.GetValues(typeof(ProductModel)))
		{
			switch (product)
			{
				case ProductModel.SHG1U:
				case ProductModel.SHG1V:
				case ProductModel.SHG1WZ:
				case ProductModel.SHM1WZ:
				case ProductModel.MDN43CH08:
				case ProductModel.MDN43CH08Dp21:
				case ProductModel.MDN43FC31:
				case ProductModel.PSCレシーバ4K:
				case ProductModel.PSCトランスミッタ4K:
					_ = cmbProduct.Items.Add(product.ToID());
					break;
				default:
					break;
			}
		}

		// デフォルト選択
		cmbProduct.SelectedIndex = 0;
	}

	private void optBinaryFile_CheckedChanged(object sender, EventArgs e)
	{
		ChangeEnabledControlByFileFormat();
	}

	private void btnBrowseFolder_Click(object sender, EventArgs e)
	{
		// The dialog opens at the last saved folder, not at the text box value. Cancelling leaves
		// both unchanged.
		FolderBrowserDialog dialog = new()
		{
			SelectedPath = Settings.Default.LastExportDirectory,
		};

		if (dialog.ShowDialog() != DialogResult.OK)
		{
			return;
		}

		txtDestination.Text = dialog.SelectedPath;
		Settings.Default.LastExportDirectory = dialog.SelectedPath;
		Settings.Default.Save();
	}
}
