/*
 * Stores application settings in torrimexconfig.xml under a system root element, through a lazily
 * created singleton returned by XmlFactory. The constructor picks the folder, and Init loads the
 * file. Init rebuilds the file from defaults through initXml when it is missing, unreadable or
 * written by a different assembly version. setValue and getValue walk a path of element names from
 * the document root. The document and file name live in static fields shared by every caller, and
 * every change is saved to disk at once.
 */
using System;
using System.IO;
using System.Xml;
using System.Reflection;
using Microsoft.Win32;
using DalsaVo;

namespace TorriMex.Basic
{
    /// <summary>
    /// Settings kept in torrimexconfig.xml; every setValue call saves the whole file.
    /// </summary>
    public class XmlConfigure : IConguration
    {
        /// <summary>
        /// This static state is shared by the single instance; filename keeps its initial value
        /// until Instance is first read.
        /// </summary>
        private static XmlConfigure _uniqueInstance = null;
        private static object _locker = new object();
        private static string filename = "";
        private static XmlDocument doc = null;
        private XmlConfigure()
        {
            filename = EnvironmentInfo.configPath;
            // With no configured path, the user's Personal (Documents) folder is used. The folder
            // is created if absent, so that the Save in initXml can write the file.
            if (string.IsNullOrEmpty(filename))
            {
                filename = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            if (!Directory.Exists(filename))
            {
                Directory.CreateDirectory(filename);
            }
            filename = Path.Combine(filename, "torrimexconfig.xml");
            doc = new XmlDocument();
            Init();
        }

        private void Init()
        {
            if (File.Exists(filename))
            {
                try
                {
                    doc.Load(filename);
                    // A missing currentVersion, or one that differs from the running assembly's
                    // version, rebuilds the file and replaces every stored setting with its
                    // default. A missing system root makes SelectSingleNode return null, and the
                    // resulting exception also leads to a rebuild.
                    if (doc.SelectSingleNode("system").SelectSingleNode("currentVersion") == null || doc.SelectSingleNode("system").SelectSingleNode("currentVersion").InnerText != Assembly.GetExecutingAssembly().GetName().Version.ToString())
                    {
                        //Version版本更新，需要替换文件结构
                        initXml();
                    }
                }
                catch (Exception ex)
                {
                    //文件示预期的xml格式，则重新创建
                    initXml();
                    // initXml runs before logging, so the file has already been replaced with
                    // defaults when the exception is recorded.
                    Logger.Exception("配置文件被更改",ex);
                }
            }
            else
            {
                //文件不存在，则初始化
                initXml();
            }
        }

        private string getRegKey(string Regname, string defaultName)
        {
            try
            {
                string registPath = @"SOFTWARE\Sysania\Platform\Settings";    //配置位置
                // The key is opened with write access under HKEY_LOCAL_MACHINE. A missing key, or
                // any exception such as one from lacking rights, returns defaultName.
                RegistryKey software = Registry.LocalMachine.OpenSubKey(registPath, true);
                if (software == null)
                    return defaultName;
                return software.GetValue(Regname, defaultName).ToString();
            }
            catch
            {
                return defaultName;
            }
        }


        private void initXml()
        {
            //删除所有
            doc.RemoveAll();

            //创建头节点
            XmlNode xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            // RemoveAll cleared the earlier content, so the declaration becomes the document's
            // first node.
            doc.AppendChild(xmldecl);

            //创建system节点
            XmlElement root = doc.CreateElement("system");
            doc.AppendChild(root);

            XmlElement user = doc.CreateElement("serverIp");
            //服务器地址
            user.InnerText = "127.0.0.1";
            XmlElement Access0x83 = doc.CreateElement("Access0x83");
            Access0x83.InnerText = false.ToString();
            XmlElement Cash111COutput = doc.CreateElement("Cash111COutput");
            Cash111COutput.InnerText = false.ToString();
            XmlElement Access101COutput = doc.CreateElement("Access101COutput");
            Access101COutput.InnerText = false.ToString();
            XmlElement Cash10e0Output = doc.CreateElement("Cash10e0Output");
            Cash10e0Output.InnerText = false.ToString();

            XmlElement serverPort = doc.CreateElement("serverPort");
            serverPort.InnerText = "60110";

            XmlElement sqlUser = doc.CreateElement("sqlUser");
            sqlUser.InnerText = "sa";
            // sqlPassword gets no text, so it is saved as an empty element.
            XmlElement sqlPassword = doc.CreateElement("sqlPassword");

            XmlElement currentUser = doc.CreateElement("currentUser");
            currentUser.InnerText = "admin";

            XmlElement centerverifyAutoCamera = doc.CreateElement("centerverifyAutoCamera");
            centerverifyAutoCamera.InnerText = true.ToString();

            XmlElement centerverifyTimeOut = doc.CreateElement("centerverifyTimeOut");
            centerverifyTimeOut.InnerText = (300).ToString();

            XmlElement switchVoice = doc.CreateElement("switchVoice");
            switchVoice.InnerText = true.ToString();

            XmlElement remoteOpenDoorAlarm = doc.CreateElement("remoteOpenDoorAlarm");
            remoteOpenDoorAlarm.InnerText = false.ToString();

            XmlElement voiceType = doc.CreateElement("voiceType");
            voiceType.InnerText = "0";

            XmlElement switchImportantVoice = doc.CreateElement("switchImportantVoice");
            switchImportantVoice.InnerText = false.ToString();

            XmlElement closeStatus = doc.CreateElement("closeStatus");
            closeStatus.InnerText = "17";

            XmlElement startWithWindows = doc.CreateElement("startWithWindows");
            startWithWindows.InnerText = false.ToString();

            XmlElement language = doc.CreateElement("language");
            language.InnerText = "ZH_CN";

            XmlElement comPort = doc.CreateElement("comPort");
            comPort.InnerText = "1";

            XmlElement currentVersion = doc.CreateElement("currentVersion");
            currentVersion.InnerText = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            XmlElement mapUsePicture = doc.CreateElement("mapUsePicture");
            mapUsePicture.InnerText = true.ToString();

            // Append order differs from creation order. The file follows this order, with
            // currentVersion last, but lookups by name do not depend on it.
            root.AppendChild(user);
            root.AppendChild(serverPort);
            root.AppendChild(sqlUser);
            root.AppendChild(sqlPassword);
            root.AppendChild(currentUser);
            root.AppendChild(switchVoice);
            root.AppendChild(voiceType);
            root.AppendChild(centerverifyAutoCamera);
            root.AppendChild(centerverifyTimeOut);
            root.AppendChild(comPort);
            root.AppendChild(switchImportantVoice);
            root.AppendChild(remoteOpenDoorAlarm);
            root.AppendChild(closeStatus);
            root.AppendChild(startWithWindows);
            root.AppendChild(language);
            root.AppendChild(Access0x83);
            root.AppendChild(Cash111COutput);
            root.AppendChild(Cash10e0Output);
            root.AppendChild(Access101COutput);
            root.AppendChild(mapUsePicture);
            root.AppendChild(currentVersion);


            // regionTree starts with empty region and controller lists, which getValue grows on
            // demand, plus an undefined element set to True.
            XmlElement regionTree = doc.CreateElement("regionTree");
            XmlElement region = doc.CreateElement("region");
            XmlElement controller = doc.CreateElement("controller");
            XmlElement undefined = doc.CreateElement("undefined");
            undefined.InnerText = "True";
            regionTree.AppendChild(region);
            regionTree.AppendChild(controller);
            regionTree.AppendChild(undefined);
            root.AppendChild(regionTree);

            doc.Save(filename);
        }

        public static XmlConfigure Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test keeps two threads that both passed the outer test from
                // constructing twice.
                if (_uniqueInstance == null)
                {
                    lock (_locker)
                    {
                        if (_uniqueInstance == null)
                        {
                            _uniqueInstance = new XmlConfigure();
                        }
                    }
                }

                return _uniqueInstance;
            }
        }
        public void setValue(string value, params string[] items)
        {
            var xmlNode = default(XmlNode);
            // Example: setValue("60110", "system", "serverPort") selects system from the document,
            // then serverPort under it, sets its text and saves. If a middle element is missing,
            // the next SelectSingleNode call on null throws. If only the last element is missing,
            // nothing changes but the file is still saved.
            for (var i = 0; i < items.Length; i++)
            {
                if (i == 0)
                {
                    xmlNode = doc.SelectSingleNode(items[0]);
                }
                else
                    xmlNode = xmlNode.SelectSingleNode(items[i]);
            }
            if (xmlNode != null) xmlNode.InnerText = value;
            doc.Save(filename);
        }

        public string getValue(params string[] items)
        {
            var xmlNode = default(XmlNode);
            try
            {
                // This is the same walk as in setValue, but a missing middle element is caught and
                // treated as not found.
                for (var i = 0; i < items.Length; i++)
                {
                    if (i == 0)
                    {
                        xmlNode = doc.SelectSingleNode(items[0]);
                    }
                    else
                        xmlNode = xmlNode.SelectSingleNode(items[i]);
                }
            }
            catch
            {
                xmlNode = null;
            }

            if (xmlNode != null) return xmlNode.InnerText;

            //如果是regionTree字段，且对应文件TAG不存在，自动创建
            if (items.Length > 3 && items[1] == "regionTree")
            {
                XmlElement undefined = doc.CreateElement(items[3]);
                undefined.InnerText = false.ToString();
                if (items[2] == "region")
                {
                    doc.SelectSingleNode("system").SelectSingleNode("regionTree").SelectSingleNode("region").AppendChild(undefined);
                }
                if (items[2] == "controller")
                {
                    doc.SelectSingleNode("system").SelectSingleNode("regionTree").SelectSingleNode("controller").AppendChild(undefined);
                }
                doc.Save(filename);
                return false.ToString();
            }

            return "";
        }

        public static string getConfigFileName()
        {
            return filename;
        }
    }

    public class XmlFactory : IConfigurationFactory
    {
        public IConguration CreateConfigure()
        {
            // Each call returns the same shared XmlConfigure, so every Configuration call works on
            // one document.
            return XmlConfigure.Instance;
        }
    }
}
