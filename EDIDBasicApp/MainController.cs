using BRIVIRIO.EDID.Application;
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.MonitorEdid;
using ValnoLio;
using ValnoLio.Generic;
using System.Collections.ObjectModel;
using System.IO.Compression;
using Path = System.IO.Path;

namespace EDIDBasicApp
{
    internal class MainController
    {
        #region Property

        /// <summary>
        /// Edidを管理するストアを取得、設定する
        /// </summary>
        private Store<byte[]> EdidStore { get; set; }

        /// <summary>
        /// ディスパッチャを取得、設定する
        /// </summary>
        private Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// 宛先検索に使うクエリを取得、設定する
        /// </summary>
        private DestinationGroupQuery DestinationGroupQuery { get; set; }

        /// <summary>
        /// 表示更新アクションを取得、設定する
        /// </summary>
        private Action UpdateDisplayToFormAction { get; set; }

        /// <summary>
        /// EDIDファイルを管理するワークスペースを取得、設定する
        /// </summary>
        private EdidFileWorkspace EdidFileWorkspace { get; set; }

        /// <summary>
        /// モニターEDID情報群を取得、設定する
        /// </summary>
        private ReadOnlyCollection<MonitorEdidInfo> MonitorEdidInfoGroup { get; set; }

        /// <summary>
        /// ファイル保存を確認する必要があるかどうか
        /// </summary>
        private bool IsNeededConfirmSavingFile { get; set; }

        /// <summary>
        /// 管理しているEDIDを取得する
        /// </summary>
        private byte[] Edid
        {
            get
            {
                return EdidStore.GetValue();
            }
        }

        private MonitorNameQuery MonitorNameQuery { get; set; }
        private WriteFileAction WriteFileAction { get; } = new WriteFileAction();
        private DeleteFileAction DeleteFileAction { get; } = new DeleteFileAction();

        #endregion Property

        #region Constructor

        /// <summary>
        /// MainControllerの初期化を行う
        /// </summary>
        /// <param name="edidStoreDispatcherPair">EDIDのストアとディスパッチャの組</param>
        /// <param name="destinationGroupQuery">宛先検索に使うクエリ</param>
        /// <param name="edidFileWorkspace">EDIDファイルを管理するワークスペース</param>
        /// <exception cref="ArgumentException">引数がNULLの場合</exception>
        public MainController(StoreDispatcherPair<byte[]> edidStoreDispatcherPair,
                              DestinationGroupQuery destinationGroupQuery, EdidFileWorkspace edidFileWorkspace)
        {
            // Only the store/dispatcher pair is checked for null; the query and the workspace are
            // stored as given.
            if (edidStoreDispatcherPair == null)
            {
                throw new ArgumentException();
            }
            EdidStore = edidStoreDispatcherPair.Store;
            Dispatcher = edidStoreDispatcherPair.Dispatcher;
            DestinationGroupQuery = destinationGroupQuery;
            EdidFileWorkspace = edidFileWorkspace;
            // Every change to the store's value marks unsaved changes, which leads to the
            // confirmation prompt when another base EDID is selected.
            EdidStore.OnValueChanged += SetConfirmSavingFileFlag;

            this.MonitorNameQuery = new MonitorNameQuery(EdidStore);
        }

        #endregion Constructor

        #region Public Method

        /// <summary>
        /// xmlファイルを保存する
        /// </summary>
        /// <param name="info">EDID情報</param>
        /// <returns>処理結果</returns>
        public WriteFileActionResult SaveXmlFile(BaseEdidInfo info, string filePath)
        {
            // Saves the EDID the store holds now, not the EDID of any tree selection.
            return SaveXmlFile(Edid, info, filePath);
        }

        /// <summary>
        /// ユニット別バージョン情報の表示を行う
        /// </summary>
        public void OpenVersionUnitForm()
        {
            var form = new VersionInformationForm(UpdateDisplayToFormAction);
            form.ShowDialog();
        }

        /// <summary>
        /// エクスポートするフォームを開く
        /// </summary>
        /// <param name="baseEdids">エクスポートするEDID群</param>
        public void OpenExportFileForm(IEnumerable<BaseEdid> baseEdids)
        {
            ExportFileForm.ShowDialog(baseEdids);
        }

        /// <summary>
        /// EDIDの登録ディレクトリからファイルを読み込む
        /// </summary>
        public void LoadEdidBank()
        {
            EdidFileWorkspace.Load();
        }

        /// <summary>
        /// モニター情報群を読み込む
        /// </summary>
        /// <returns>モニター情報群</returns>
        public ReadOnlyCollection<MonitorEdidInfo> LoadMonitorEdidInfoGroup()
        {
            MonitorEdidInfoGroup = MonitorEdidQueryEx.GetEdidInfoGroup();
            return MonitorEdidInfoGroup;
        }

        /// <summary>
        /// 接続設定ファイルを保存する
        /// </summary>
        public void SaveConnectionSettingsFile()
        {
            var settings = new DestinationSearchSettingsFile(DestinationGroupQuery.Settings);
            EDIDConfiguratorSettingWriter.Write(global::EDIDBasicApp.ProgramFile.ConnectionSettingsFile, settings);
        }

        /// <summary>
        /// 必要であればBaseEdidの選択をキャンセルする
        /// </summary>
        /// <param name="edid">キャンセルしたNodeのBaseEdidのEDID</param>
        /// <returns>選択をキャンセルすべきかどうか</returns>
        public bool IfNeededCancelSelectBaseEdid(byte[] edid)
        {
            if (IsNeededConfirmSavingFile)
            {
                var result = MessageBox.Show(Properties.Resources.WarningMoveOherSetting,
                                Properties.Resources.ApplicationName, MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Warning);
                // Returns true only when unsaved changes exist and the user picks Cancel; with no
                // unsaved changes the selection always goes ahead.
                if (result == DialogResult.Cancel)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// BaseEdidのEDIDを機器に書き込む
        /// </summary>
        /// <param name="edid">書き込むEDID</param>
        public void ApplyEdidFromBaseEdid(byte[] edid)
        {
            // Dispatching changes the store's value, which raises OnValueChanged and sets the
            // flag, so the flag is cleared after the dispatch and not before it.
            Dispatcher.Dispatch(EdidStore.ID, edid);
            IsNeededConfirmSavingFile = false;
        }

        /// <summary>
        /// 管理しているEdidにセットされているモニター名を取得する
        /// </summary>
        /// <returns>モニター名</returns>
        public string GetMonitorName()
        {
            return MonitorNameQuery.GetName();
        }

        /// <summary>
        /// Base EdidのリストとなるフォルダをZipファイルに変換する
        /// </summary>
        public void CreateZipFileFromBaseEdidListDirectory()
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.RestoreDirectory = true;
            // The bank folder cannot hold its own archive, so the dialog opens in the shared-zip folder.
            saveFileDialog.InitialDirectory = Properties.Settings.Default.ShareZipFileDirectory;
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // The directory from the dialog and the file name without its extension are joined,
            // and ".zip" is always added, so "backup.dat" becomes "backup.zip".
            string zipFilePath = Path.Combine(Path.GetDirectoryName(saveFileDialog.FileName), Path.GetFileNameWithoutExtension(saveFileDialog.FileName));

            // The whole workspace directory is archived. CreateFromDirectory throws if the target
            // file already exists, so a file the dialog has asked to overwrite is removed first.
            if (saveFileDialog.FileName == zipFilePath + ".zip")
            {
                File.Delete(saveFileDialog.FileName);
            }
            ZipFile.CreateFromDirectory(EdidFileWorkspace.WorkspaceDirectory, zipFilePath + ".zip");
        }

        /// <summary>
        /// EDID情報を削除する
        /// </summary>
        /// <param name="baseEdids">削除するEDID群</param>
        public void DeleteBaseEdid(ReadOnlyCollection<BaseEdid> baseEdids)
        {
            // Each file is deleted in turn; if a delete throws, the files after it are left in
            // place.
            foreach (var baseEdid in baseEdids)
            {
                DeleteFileAction.Delete(baseEdid.FilePath);
            }
        }

        /// <summary>
        /// EDID情報を複製する
        /// </summary>
        /// <param name="baseEdids">複製するEDID群</param>
        public void CloneBaseEdid(ReadOnlyCollection<BaseEdid> baseEdids)
        {
            foreach (var baseEdid in baseEdids)
            {
                // The per-file save results are ignored, so a failed clone is not reported; a clone
                // is not the edited EDID, so the unsaved-changes flag stays.
                WriteFileAction.WriteToXmlFile(baseEdid.Edid, baseEdid.Info);
            }
        }

        #endregion Public Method

        #region Private Method

        /// <summary>
        /// xmlファイルを保存する
        /// </summary>
        /// <param name="edid">EDID</param>
        /// <param name="info">BaseEdidInfo</param>
        /// <returns>処理結果</returns>
        public WriteFileActionResult SaveXmlFile(byte[] edid, BaseEdidInfo info)
        {
            var result = WriteFileAction.WriteToXmlFile(edid, info);
            if (result == WriteFileActionResult.Completed)
            {
                // The flag is cleared only after a completed write, so a failed save keeps the
                // confirmation prompt active.
                IsNeededConfirmSavingFile = false;
            }
            return result;
        }

        /// <summary>
        /// 指定したパスにxmlファイルを保存する
        /// </summary>
        /// <param name="edid">EDID</param>
        /// <param name="info">BaseEdidInfo</param>
        /// <param name="filePath">xmlファイルを保存するパス</param>
        /// <returns>処理結果</returns>
        private WriteFileActionResult SaveXmlFile(byte[] edid, BaseEdidInfo info, string filePath)
        {
            var result = WriteFileAction.WriteToXmlFile(filePath, edid, info);
            if (result == WriteFileActionResult.Completed)
            {
                IsNeededConfirmSavingFile = false;
            }
            return result;
        }

        /// <summary>
        /// ファイルを保存する必要を求めるフラグをセットする
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void SetConfirmSavingFileFlag(object? sender, EventArgs e)
        {
            IsNeededConfirmSavingFile = true;
        }

        #endregion Private Method
    }
}
