namespace BRIVIRIO.EDID.Command
{

    /// <summary>
    /// EditEDIDCommand機能のIFクラス
    /// </summary>
    internal interface IEditEDIDCommandPattern
    {
        /// <summary>
        /// EDID転送用コマンドを構築する
        /// </summary>
        /// <param name="number">Edid格納番号</param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        string CreateGetCommand(int number, params object[] parameters);

        /// <summary>
        /// 機器に登録するEDID編集用のコマンド分岐
        /// </summary>
        /// <param name="edid"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        string CreateSendCommand(byte[] edid, int number);
    }
}
