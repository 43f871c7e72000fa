using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace DalsaVo.Serializ
{
    /// <summary>
    /// 序列化类
    /// </summary>
    public class SerializObject
    {
        /// <summary>
        /// 序列化对象obj
        /// </summary>
        /// <param name="fileName">指定序列化保存的文件路径</param>
        /// <param name="obj">指定需要序列化的对象</param>
        public bool Serialize(string fileName, Object obj)
        {
            // Writes obj with BinaryFormatter. On any failure it restores the previous file and
            // returns false.
            bool res = true;
            string OldFile = string.Empty;
            try
            {
                if (File.Exists(fileName))
                {
                    // The old file is backed up as "copy" in the same folder, overwriting any
                    // existing file of that name there.
                    OldFile = Path.Combine(Path.GetDirectoryName(fileName), "copy");
                    File.Copy(fileName, OldFile, true);
                }

                using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    helper.Serialize(fs, obj);
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                // FileMode.Create has already truncated the target, so the backup is copied back
                // over the partial write.
                if (File.Exists(OldFile))
                {
                    File.Copy(OldFile, fileName, true);
                }
                res = false;
            }

            // The backup is removed on both success and failure.
            if (File.Exists(OldFile))
            {
                File.Delete(OldFile);
            }
            return res;
        }

        /// <summary>
        /// 反序列化对象到obj
        /// </summary>
        /// <param name="fileName">反序列的文件路径</param>
        /// <typeparam name="T">反序列化的对象类型</typeparam>
        /// <returns></returns>
        public T DeSerialize<T>(string fileName)
        {
            // Returns default(T) both when the file is missing and when reading fails, so callers
            // cannot tell the two apart.
            T data;
            try
            {
                if (!File.Exists(fileName))
                {
                    data = default(T);
                    return data;
                }

                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    return (T)helper.Deserialize(fs);
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                data = default(T);
                return data;
            }
        }
        private System.Runtime.Serialization.Formatters.Binary.BinaryFormatter helper = new BinaryFormatter();
    }
}
