/*
 * Reads one text row at a time from a shared stream and passes its tab-split fields to the
 * subclass's Decode.
 */
using System.IO;
using System.Text;

namespace Assets.Core.DataManager
{
    /// <summary>
    /// 数据记录基类：表里每行一条 UTF-8 记录，字段以制表符分隔，键在最前。
    /// </summary>
    public abstract class DataBase
    {
        public void Decode(MemoryStream ms)
        {
            MemoryStream line = new MemoryStream();
            int b;
            while ((b = ms.ReadByte()) != -1 && b != '\n')
            {
                line.WriteByte((byte)b);
            }
            // Bytes up to '\n' are taken and the stream is left just after it, so repeated calls
            // read successive rows; TrimEnd drops the '\r' of a CRLF ending.
            Decode(Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r').Split('\t'));
        }

        public abstract object Key();

        protected abstract void Decode(string[] fields);
    }
}
