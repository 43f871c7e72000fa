/*
 * Keeps one process-wide map from built-in door and direction keys to display names, stored in
 * name.da in the config folder. Instance is created when the type is first used, and its
 * constructor runs init, which reads the file. If there is no file, init builds a default map
 * where each key maps to itself and writes it back. Callers edit NameDic entries and then call
 * save to persist the whole map. getName looks up a display name and falls back to the key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Event;
using DalsaVo.Serializ;

namespace TorriMex.ServiceOperation
{
    public class DicManagement
    {
        public static readonly DicManagement Instance = new DicManagement();
        private DicManagement()
        {
            // Field initializers for sz and nameFileNam run before this constructor body, so init
            // already has its serializer and its path.
            init();
        }
        private SerializObject sz = new SerializObject();
        private String nameFileNam = Path.Combine(ApplicationFilePath.configPath, "name.da");
        /// <summary>
        /// Can be called again: when the file exists, NameDic is replaced by its contents. The
        /// default set is built only while NameDic is still null, that is, when there is no file or
        /// deserialization gave null.
        /// </summary>
        public void init()
        {
            if (System.IO.File.Exists(nameFileNam))
            {
                this.NameDic = sz.DeSerialize<Dictionary<string, string>>(nameFileNam);
            }
            if (NameDic == null)
            {
                NameDic = new Dictionary<string, string>();

                // Every default entry maps a key to itself, so getName returns the key unchanged
                // until a user edits the value. Add throws on a repeated key, so each key here
                // must stay distinct.
                NameDic.Add("未启用", "未启用");
                NameDic.Add("加钞间门1", "加钞间门1");
                NameDic.Add("加钞间门2", "加钞间门2");
                NameDic.Add("加钞间门3", "加钞间门3");
                NameDic.Add("A门", "A门");
                NameDic.Add("B门", "B门");
                NameDic.Add("C门", "C门");
                NameDic.Add("D门", "D门");
                NameDic.Add("内门", "内门");
                NameDic.Add("外门", "外门");
                NameDic.Add("外门进方向", "外门进方向");
                NameDic.Add("外门出方向", "外门出方向");
                NameDic.Add("内门进方向", "内门进方向");
                NameDic.Add("内门出方向", "内门出方向");
                NameDic.Add("A门进方向", "A门进方向");
                NameDic.Add("A门出方向", "A门出方向");
                NameDic.Add("B门进方向", "B门进方向");
                NameDic.Add("B门出方向", "B门出方向");
                NameDic.Add("C门进方向", "C门进方向");
                NameDic.Add("C门出方向", "C门出方向"); ;
                NameDic.Add("D门进方向", "D门进方向");
                NameDic.Add("D门出方向", "D门出方向");
                NameDic.Add("A卷帘门", "A卷帘门");
                NameDic.Add("B卷帘门", "B卷帘门");
                NameDic.Add("C卷帘门", "C卷帘门");
                NameDic.Add("D卷帘门", "D卷帘门");
                NameDic.Add("禁用", "禁用");
                NameDic.Add("防护舱", "防护舱");
                NameDic.Add("防尾随B(内)门", "防尾随B(内)门");
                NameDic.Add("防尾随A(外)门", "防尾随A(外)门");
                NameDic.Add("防尾随C门", "防尾随C门");
                NameDic.Add("防尾随D门", "防尾随D门");
                // Writes the defaults at once so the next start loads them from the file.
                save();
            }
        }

        public void save()
        {
            // Overwrites name.da with the whole current map.
            sz.Serialize(nameFileNam, NameDic);
        }

        public Dictionary<string, string> NameDic { get; private set; }

        /// <summary>
        /// Returns name itself when it is null, blank or not a key; for example, an unmapped "E门"
        /// comes back as "E门".
        /// </summary>
        public String getName(String name)
        {
            if (!String.IsNullOrWhiteSpace(name) && NameDic != null && NameDic.ContainsKey(name))
                return NameDic[name];
            else
                return name;
        }

    }
}
