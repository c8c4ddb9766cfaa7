using System.Windows.Media.Imaging;

namespace DravoTo.Models
{

    /// <summary>
    /// File and resource access behind an interface so callers can swap the implementation in
    /// tests.
    /// </summary>
    public interface IIOManager
    {

        /// <summary>
        /// ファイルを読み込んで文字列にして返してくれるメソッド
        /// </summary>
        /// <param name="filepath">読み込みたいファイルのパス</param>
        /// <returns>ファイルの中身を文字列にしたもの</returns>
        string LoadFileAsString(string filepath);

        /// <summary>
        /// リソースから文字列を読みだすメソッド
        /// </summary>
        /// <param name="uri">リソースのURI</param>
        /// <returns>リソースの内容を受け取った文字列</returns>
        string LoadResourceFileAsString(string uri);


        /// <summary>
        /// リソースから画像のビットマップを返すメソッド
        /// </summary>
        /// <param name="uri">リソースのURI</param>
        /// <returns>読み込んだ画像ビットマップ</returns>
        BitmapImage LoadResrouceFileAsBitmapImage(string uri);

        /// <summary>
        /// ファイルを読み込んで結果をバイト配列で返してくれるメソッド
        /// </summary>
        /// <param name="filepath">読み込みたいファイルのパス</param>
        /// <returns>ファイルの中身をバイト配列にしたもの</returns>
        byte[] LoadFileAsBytes(string filepath);
    }
}
