using System;

namespace BRIVIRIO.EDID.Command
{
    /// <summary>
    /// 受領したIDKコマンドから有効Edidを抽出してbyte配列に変換する機能の機種共通のベースクラス
    /// </summary>
    internal class EditEDIDResponsePatternBase
    {
        /// <summary>
        /// IDKコマンドを検証する
        /// </summary>
        /// <param name="brivirioCommand">IDKコマンド
        /// <br />@EDE,P[,EdidBlock0
        /// <br />@EDE,P,1[,EdidBlock0
        /// <br />@EDE,P,2[,EdidBlock0
        /// <br />@EDE,P,1,E[,EdidBlock0
        /// <br />@EDE,P,2,E[,EdidBlock0
        /// <br />EdidBlock0：128バイトのバイナリデータを2進数16進数でアスキー文字列に置き換えた2つの文字<br /> 
        /// 配列型のため、文字列長を128倍した値になる</param>
        /// <returns></returns>
        public virtual bool Validate(string brivirioCommand)
        {
            // The base accepts nothing, so it never claims a reply even if the type filter is
            // removed.
            return false;
        }

        /// <summary>
        /// IDKコマンドをパラメータに分割し、受信パラメータの数を絞って、受領したIDKコマンドから有効Edidを抽出してbyte配列に変換する
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="parametersCount"></param>
        /// <returns></returns>
        public virtual byte[] ConvertToBytes(string[] parameters, int parametersCount)
        {
            // A null here becomes an Internal error in EditEDIDResponse.
            return null;
        }

        /// <summary>
        /// Byteに変換可能文字列かどうか
        /// </summary>
        /// <param name="parameter"></param>
        protected bool IsByte(string parameter)
        {
            try
            {
                // The parsed value is discarded; only whether parsing throws matters. Input above
                // FF throws OverflowException, which is not caught here.
                System.Convert.ToByte(parameter, 16);
                return true;
            }
            catch (System.InvalidCastException)
            {
                return false;
            }
            catch (System.FormatException)
            {
                return false;
            }
        }
    }
}
