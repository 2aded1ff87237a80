namespace EDIDBasicApp;

partial class ExportFileForm
{
	/// <summary>
	/// 必要なデザイナー変数です.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	/// <summary>
	/// 使用中のリソースをすべてクリーンアップします.
	/// </summary>
	/// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します.</param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows フォーム デザイナーで生成されたコード

	/// <summary>
	/// デザイナー サポートに必要なメソッドです.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportFileForm));
		optBinaryFile = new System.Windows.Forms.RadioButton();
		optCommandFile = new System.Windows.Forms.RadioButton();
		btnExport = new System.Windows.Forms.Button();
		btnCancel = new System.Windows.Forms.Button();
		groupBox1 = new System.Windows.Forms.GroupBox();
		cmbProduct = new System.Windows.Forms.ComboBox();
		lblProduct = new System.Windows.Forms.Label();
		numOutCh = new System.Windows.Forms.NumericUpDown();
		lblNumber = new System.Windows.Forms.Label();
		exportFileDataGridView1 = new ExportFileDataGridView();
		dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
		dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
		dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
		btnBrowseFolder = new System.Windows.Forms.Button();
		label1 = new System.Windows.Forms.Label();
		txtDestination = new System.Windows.Forms.TextBox();
		groupBox1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)numOutCh).BeginInit();
		((System.ComponentModel.ISupportInitialize)exportFileDataGridView1).BeginInit();
		SuspendLayout();
		// 
		// optBinaryFile
		// 
		optBinaryFile.AutoSize = true;
		optBinaryFile.Checked = true;
		optBinaryFile.Location = new System.Drawing.Point(10, 22);
		optBinaryFile.Name = "optBinaryFile";
		optBinaryFile.Size = new System.Drawing.Size(110, 19);
		optBinaryFile.TabIndex = 0;
		optBinaryFile.TabStop = true;
		optBinaryFile.Text = "Binary File (.bin)";
		optBinaryFile.UseVisualStyleBackColor = true;
		optBinaryFile.CheckedChanged += optBinaryFile_CheckedChanged;
		// 
		// optCommandFile
		// 
		optCommandFile.AutoSize = true;
		optCommandFile.Location = new System.Drawing.Point(146, 22);
		optCommandFile.Name = "optCommandFile";
		optCommandFile.Size = new System.Drawing.Size(128, 19);
		optCommandFile.TabIndex = 1;
		optCommandFile.Text = "Command File (.txt)";
		optCommandFile.UseVisualStyleBackColor = true;
		// 
		// btnExport
		// 
		btnExport.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		btnExport.AutoSize = true;
		btnExport.Location = new System.Drawing.Point(827, 385);
		btnExport.Name = "btnExport";
		btnExport.Size = new System.Drawing.Size(75, 23);
		btnExport.TabIndex = 5;
		btnExport.Text = "Export";
		btnExport.UseVisualStyleBackColor = true;
		btnExport.Click += btnExport_Click;
		// 
		// btnCancel
		// 
		btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		btnCancel.AutoSize = true;
		btnCancel.Location = new System.Drawing.Point(908, 385);
		btnCancel.Name = "btnCancel";
		btnCancel.Size = new System.Drawing.Size(75, 23);
		btnCancel.TabIndex = 6;
		btnCancel.Text = "Cancel";
		btnCancel.UseVisualStyleBackColor = true;
		btnCancel.Click += btnCancel_Click;
		// 
		// groupBox1
		// 
		groupBox1.Controls.Add(cmbProduct);
		groupBox1.Controls.Add(lblProduct);
		groupBox1.Controls.Add(numOutCh);
		groupBox1.Controls.Add(lblNumber);
		groupBox1.Controls.Add(optBinaryFile);
		groupBox1.Controls.Add(optCommandFile);
		groupBox1.Location = new System.Drawing.Point(12, 12);
		groupBox1.Name = "groupBox1";
		groupBox1.Size = new System.Drawing.Size(434, 122);
		groupBox1.TabIndex = 7;
		groupBox1.TabStop = false;
		groupBox1.Text = "File format";
		// 
		// cmbProduct
		// 
		cmbProduct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		cmbProduct.FormattingEnabled = true;
		cmbProduct.Location = new System.Drawing.Point(234, 48);
		cmbProduct.Margin = new System.Windows.Forms.Padding(4);
		cmbProduct.Name = "cmbProduct";
		cmbProduct.Size = new System.Drawing.Size(181, 23);
		cmbProduct.TabIndex = 467;
		// 
		// lblProduct
		// 
		lblProduct.AutoSize = true;
		lblProduct.BackColor = System.Drawing.SystemColors.Control;
		lblProduct.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		lblProduct.Location = new System.Drawing.Point(173, 51);
		lblProduct.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		lblProduct.Name = "lblProduct";
		lblProduct.Size = new System.Drawing.Size(52, 15);
		lblProduct.TabIndex = 466;
		lblProduct.Text = "Product:";
		lblProduct.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// numOutCh
		// 
		numOutCh.Location = new System.Drawing.Point(232, 82);
		numOutCh.Margin = new System.Windows.Forms.Padding(4);
		numOutCh.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
		numOutCh.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
		numOutCh.Name = "numOutCh";
		numOutCh.Size = new System.Drawing.Size(54, 23);
		numOutCh.TabIndex = 464;
		numOutCh.Value = new decimal(new int[] { 1, 0, 0, 0 });
		// 
		// lblNumber
		// 
		lblNumber.BackColor = System.Drawing.SystemColors.Control;
		lblNumber.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		lblNumber.Location = new System.Drawing.Point(173, 80);
		lblNumber.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		lblNumber.Name = "lblNumber";
		lblNumber.Size = new System.Drawing.Size(52, 24);
		lblNumber.TabIndex = 465;
		lblNumber.Text = "No:";
		lblNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// exportFileDataGridView1
		// 
		exportFileDataGridView1.AllowUserToAddRows = false;
		exportFileDataGridView1.AllowUserToDeleteRows = false;
		exportFileDataGridView1.AllowUserToResizeColumns = false;
		exportFileDataGridView1.AllowUserToResizeRows = false;
		exportFileDataGridView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		exportFileDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		exportFileDataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { dataGridViewTextBoxColumn1, dataGridViewTextBoxColumn2, dataGridViewTextBoxColumn3 });
		exportFileDataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
		exportFileDataGridView1.Location = new System.Drawing.Point(12, 154);
		exportFileDataGridView1.Name = "exportFileDataGridView1";
		exportFileDataGridView1.RowHeadersVisible = false;
		exportFileDataGridView1.Size = new System.Drawing.Size(971, 210);
		exportFileDataGridView1.TabIndex = 8;
		// 
		// dataGridViewTextBoxColumn1
		// 
		dataGridViewTextBoxColumn1.DataPropertyName = "Title";
		dataGridViewTextBoxColumn1.HeaderText = "Title";
		dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
		dataGridViewTextBoxColumn1.ReadOnly = true;
		dataGridViewTextBoxColumn1.Width = 300;
		// 
		// dataGridViewTextBoxColumn2
		// 
		dataGridViewTextBoxColumn2.DataPropertyName = "DateTime";
		dataGridViewTextBoxColumn2.HeaderText = "DateTime";
		dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
		dataGridViewTextBoxColumn2.ReadOnly = true;
		// 
		// dataGridViewTextBoxColumn3
		// 
		dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
		dataGridViewTextBoxColumn3.DataPropertyName = "FileName";
		dataGridViewTextBoxColumn3.HeaderText = "File name";
		dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
		// 
		// btnBrowseFolder
		// 
		btnBrowseFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		btnBrowseFolder.AutoSize = true;
		btnBrowseFolder.Location = new System.Drawing.Point(946, 34);
		btnBrowseFolder.Name = "btnBrowseFolder";
		btnBrowseFolder.Size = new System.Drawing.Size(37, 20);
		btnBrowseFolder.TabIndex = 11;
		btnBrowseFolder.Text = "...";
		btnBrowseFolder.UseVisualStyleBackColor = true;
		btnBrowseFolder.Click += btnBrowseFolder_Click;
		// 
		// label1
		// 
		label1.AutoSize = true;
		label1.Location = new System.Drawing.Point(465, 36);
		label1.Name = "label1";
		label1.Size = new System.Drawing.Size(70, 15);
		label1.TabIndex = 10;
		label1.Text = "Destination:";
		// 
		// txtDestination
		// 
		txtDestination.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		txtDestination.Location = new System.Drawing.Point(541, 33);
		txtDestination.Name = "txtDestination";
		txtDestination.Size = new System.Drawing.Size(399, 23);
		txtDestination.TabIndex = 9;
		// 
		// ExportFileForm
		// 
		AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size(995, 420);
		Controls.Add(btnBrowseFolder);
		Controls.Add(label1);
		Controls.Add(txtDestination);
		Controls.Add(exportFileDataGridView1);
		Controls.Add(groupBox1);
		Controls.Add(btnCancel);
		Controls.Add(btnExport);
		Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
		Name = "ExportFileForm";
		StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		Text = "Export File";
		groupBox1.ResumeLayout(false);
		groupBox1.PerformLayout();
		((System.ComponentModel.ISupportInitialize)numOutCh).EndInit();
		((System.ComponentModel.ISupportInitialize)exportFileDataGridView1).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}

	#endregion

	private System.Windows.Forms.RadioButton optBinaryFile;
	private System.Windows.Forms.RadioButton optCommandFile;
	private System.Windows.Forms.Button btnExport;
	private System.Windows.Forms.Button btnCancel;
	private System.Windows.Forms.GroupBox groupBox1;
	private System.Windows.Forms.ComboBox cmbProduct;
	internal System.Windows.Forms.Label lblProduct;
	internal System.Windows.Forms.NumericUpDown numOutCh;
	internal System.Windows.Forms.Label lblNumber;
	private ExportFileDataGridView exportFileDataGridView1;
	private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
	private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
	private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
	private System.Windows.Forms.Button btnBrowseFolder;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.TextBox txtDestination;
}
