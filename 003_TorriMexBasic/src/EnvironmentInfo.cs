/*
 * Holds process-wide settings, limits and folder paths as static members. Most properties pass
 * straight through to Configuration under keys starting with "system", reading on every get and
 * writing on every set, so nothing is cached. switchVoice, voiceType, mapUsePicture and
 * remoteOpenDoorAlarm instead keep a copy that init loads and each setter updates together with
 * the store. Folder getters build paths under either the parent of the application's base
 * directory or a TorriMex folder in ApplicationData, creating the folder when it is missing. The
 * class also adds or removes the HKLM Run entry for start-up and exits the process.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using System.IO;
using System.Reflection;
using DalsaVo;

namespace TorriMex.Basic
{
    public class EnvironmentInfo
    {
        public static bool SupportMilaNix=false;
        #region 版本包平台专用
        public readonly static bool SysaniaHome = false;
        public readonly static int MaxAccessUser = 1000;

        public readonly static int MaxCardCount = 2047;

        public readonly static int MaxFingerCount = 950;
        /// <summary>
        /// Page size for getPages; changing it changes the page count every caller of getPages
        /// computes.
        /// </summary>
        public readonly static int MaxSqLRecordLength = 500;
        public readonly static int MaxUserCount = 20;
        public static int MaxTimeout=120000;
        public static bool bAuthorization = false;
        public static int employeeIDStartFrom = 10000;
        #endregion

        /// <summary>
        /// Set when the type's static fields are initialised, to one year before that moment, not
        /// before any later event.
        /// </summary>
        public static DateTime monitorTime = DateTime.Now.AddYears(-1);
        public static bool bMonitor = false;
        public static bool errorClose = false;
        /// <summary>
        /// 通讯类是否连接成功
        /// </summary>
        public static bool bInitSuccessed = false;
        public static string normalDateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        public static string normalTimeFormat = "HH:mm";
        public static string longDateTimeFormat = "yyyy-MM-dd HH:mm:ss.fff";
        public static string cbuilderDateTimeFormat = "dd.MM.yyyy, HH:mm:ss";
        public static string longlongDateTimeFormat = "yyyy-MM-dd HH:mm:ss.ffffff";

        public static bool stopAllThread = true;
        /// <summary>
        /// 1L &lt;&lt; 39 = 549755813888, only bit 39 set; without the long cast an int shift would
        /// use 39 &amp; 31 = 7 and give 128.
        /// </summary>
        public static long fingerID = ((long)1) << 39;
        public static string sepcialRemoteUsername;
        /// <summary>
        /// Call this before reading switchVoice, voiceType, mapUsePicture, remoteOpenDoorAlarm,
        /// useMap or usePicture; until then they see false or Alarm (0). bool.Parse takes only
        /// "True"/"False" in any case and int.Parse only integers, and both throw on null, so a
        /// missing or malformed key stops init partway and leaves the later settings unloaded.
        /// </summary>
        public static void init()
        {
            _switchVoice =bool.Parse( Configuration.getValue("system", "switchVoice") );
            // No range check: 0 gives Alarm, 1 gives PlayVoice, and any other stored integer
            // becomes an unnamed AlarmType value.
            _voiceType = (AlarmType)int.Parse(Configuration.getValue("system", "voiceType"));

            _mapUsePicture =bool.Parse( Configuration.getValue("system", "mapUsePicture"));
            _remoteOpenDoorAlarm = bool.Parse(Configuration.getValue("system", "remoteOpenDoorAlarm"));
        }

        /// <summary>
        /// Cached setting: get returns the copy loaded by init; set updates the copy first, then
        /// stores value.ToString() ("True" or "False"), which init's bool.Parse reads back.
        /// </summary>
        public static bool remoteOpenDoorAlarm
        {
            get { return _remoteOpenDoorAlarm; }
            set { _remoteOpenDoorAlarm = value; Configuration.setValue(value.ToString(), "system", "remoteOpenDoorAlarm"); }
        }
        private static bool _remoteOpenDoorAlarm;

        /// <summary>
        /// Ceiling of total / MaxSqLRecordLength: 1000 gives 2, 1001 gives 2 plus 1 for the
        /// remainder, so 3; a total of 0 gives 0 pages.
        /// </summary>
        public static long getPages(long total)
        {
            var page = total / MaxSqLRecordLength;
            if (total % MaxSqLRecordLength != 0) page++;
            return page;
        }
        /// <summary>
        /// userId, password and userPri live only in memory for this process, unlike username,
        /// which goes through Configuration on each get and set.
        /// </summary>
        public static int userId { get; set; }
        public static string password { get; set; }
        public static int userPri { get; set; }
        public static string username { 
            set 
            {
                Configuration.setValue(value, "system", "currentUser");
            } 

            get 
            {
                return Configuration.getValue("system", "currentUser");
            }
        }

        /// <summary>
        /// Read from the store on every access; SQLSqlServer reads it with sqlPort, sqlUser and
        /// sqlPassword when an instance is built, so a change reaches only instances created after
        /// it.
        /// </summary>
        public static string ServerIp
        {
            set
            {
                Configuration.setValue(value, "system", "serverIp");
            }

            get
            {
                return Configuration.getValue("system", "serverIp");
            }
        }

        /// <summary>
        /// int.Parse runs on each get, so a missing or non-numeric stored value throws to whoever
        /// reads the property.
        /// </summary>
        public static int comPort
        {
            set
            {
                Configuration.setValue(value.ToString(), "system", "comPort");
            }

            get
            {
                return int.Parse( Configuration.getValue("system", "comPort"));
            }
        }

        /// <summary>
        /// Whole bit field is stored; closeAlwaysAsk reads bit 4 (value 16) and closeOption bit 0
        /// (value 1).
        /// </summary>
        public static int closeStatus
        {
            set
            {
                Configuration.setValue(value.ToString(), "system", "closeStatus");
            }

            get
            {
                return int.Parse(Configuration.getValue("system", "closeStatus"));
            }
        } 

        public static bool centerverifyAutoCamera
        {
            set
            {
                Configuration.setValue(value.ToString(), "system", "centerverifyAutoCamera");
            }

            get
            {
                return bool.Parse(Configuration.getValue("system", "centerverifyAutoCamera"));
            }
        } 


        public static int centerverifyTimeOut
        {
            set
            {
                Configuration.setValue(value.ToString(), "system", "centerverifyTimeOut");
            }

            get
            {
                return int.Parse(Configuration.getValue("system", "centerverifyTimeOut"));
            }
        }

        
        /// <summary>
        /// Stored preference only; SetAutoStart reads it to decide whether to add or remove the
        /// registry Run entry.
        /// </summary>
        public static bool startWithWindows
        {
            set
            {
                Configuration.setValue(value.ToString(), "system", "startWithWindows");
            }

            get
            {
                return bool.Parse( Configuration.getValue("system", "startWithWindows"));
            }
        }

        public static string serverPort
        {
            set
            {
              Configuration.setValue(value, "system", "serverPort");
            }

            get
            {
                return Configuration.getValue("system", "serverPort");
            }
        }

        public static string language
        {
            set
            {
                Configuration.setValue(value, "system", "language");
            }

            get
            {
                return Configuration.getValue("system", "language");
            }
        }

        public static string sqlPort
        {
            set
            {
                Configuration.setValue(value, "system", "sqlPort");
            }

            get
            {
                return Configuration.getValue("system", "sqlPort");
            }
        }

        /// <summary>
        /// The SQL Server account that SQLSqlServer logs in with.
        /// </summary>
        public static string sqlUser
        {
            set
            {
                Configuration.setValue(value, "system", "sqlUser");
            }

            get
            {
                return Configuration.getValue("system", "sqlUser");
            }
        }

        public static string sqlPassword
        {
            set
            {
                Configuration.setValue(value, "system", "sqlPassword");
            }

            get
            {
                return Configuration.getValue("system", "sqlPassword");
            }
        }

        /// <summary>
        /// useMap and usePicture are opposite WPF visibilities from the cached flag: true shows the
        /// picture and collapses the map, false the reverse.
        /// </summary>
        public static Visibility useMap
        {
            get
            {
                if (_mapUsePicture)
                    return System.Windows.Visibility.Collapsed;
                else
                    return System.Windows.Visibility.Visible;
            }
        }

        public static Visibility usePicture
        {
            get
            {
                if (!_mapUsePicture)
                    return System.Windows.Visibility.Collapsed;
                else
                    return System.Windows.Visibility.Visible;
            }
        }

        public static bool mapUsePicture
        {
            get
            {
                return _mapUsePicture;
            }
            // No change notification is raised, so bindings to useMap or usePicture do not refresh
            // by themselves after this setter runs.
            set
            {
                _mapUsePicture = value;
                Configuration.setValue(value.ToString(), "system", "mapUsePicture");
                
            }
        }
         static bool _mapUsePicture;

         private static string appData
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
         }

         /// <summary>
         /// Parent of the application's base directory: for C:\App\bin\ this is C:\App, so
         /// language, txt, Help and Sound sit beside bin. If the base directory is a drive root,
         /// Parent is null and every getter using this throws NullReferenceException.
         /// </summary>
         private static string excutePath
         {
             get
             {
                 var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                 return dir.Parent.FullName;
             }
         }

         /// <summary>
         /// The current user's roaming ApplicationData plus TorriMex; config, temp and Log2 live
         /// here, separately for each user.
         /// </summary>
         private static string sysaniaPath
         {
             get
             {
                 return Path.Combine(appData, "TorriMex");
             }
         }

         public static string languagePath
         {
             get
             {
                 // Reading the path creates the folder when absent, so a plain get can touch the
                 // file system and throw if creation is denied; CreateDirectory also returns
                 // normally when the folder already exists.
                 if (!Directory.Exists(Path.Combine(excutePath, "language")))
                 {
                     Directory.CreateDirectory(Path.Combine(excutePath, "language"));
                 }
                 return Path.Combine(excutePath, "language");
             }
         }

         public static string txtPath
         {
             get
             {
                 if (!Directory.Exists(Path.Combine(excutePath, "txt")))
                 {
                     Directory.CreateDirectory(Path.Combine(excutePath, "txt"));
                 }
                 return Path.Combine(excutePath, "txt");
             }
         }

         public static string configPath
         {
             get 
             {
                 if (!Directory.Exists(Path.Combine(sysaniaPath, "config")))
                {
                    Directory.CreateDirectory(Path.Combine(sysaniaPath, "config" ));
                }
                return Path.Combine(sysaniaPath, "config");
             }
         }

         public static string tempPath
         {
             get 
             {
                 if (!Directory.Exists(Path.Combine(sysaniaPath, "temp")))
                 {
                     Directory.CreateDirectory(Path.Combine(sysaniaPath, "temp"));
                 }
                 return Path.Combine(sysaniaPath, "temp");
             }
         }

         public static string helpPath
         {
             get
             {
                 if (!Directory.Exists(Path.Combine(excutePath, "Help")))
                 {
                     Directory.CreateDirectory(Path.Combine(excutePath, "Help"));
                 }
                 return Path.Combine(excutePath, "Help");
             }
         }

         public static string audioFilePath
         {
             get
             {
                 if (!Directory.Exists(Path.Combine(excutePath, "Sound")))
                 {
                     Directory.CreateDirectory(Path.Combine(excutePath, "Sound"));
                 }
                 return Path.Combine(excutePath, "Sound"); 
             }
         }

         public static string logFilePath
         {
             get
             {
                 if (!Directory.Exists(Path.Combine(sysaniaPath, "Log2")))
                 {
                     Directory.CreateDirectory(Path.Combine(sysaniaPath, "Log2"));
                 }
                 return Path.Combine(sysaniaPath, "Log2"); 
             }
         }

         #region 关闭相关
         /// <summary>
         /// 询问
         /// </summary>
         public static bool closeAlwaysAsk
         {
             get
             {
                 // Tests bit 4 of a freshly read closeStatus: 16 or 17 give true, 1 or 0 give
                 // false.
                 if ((closeStatus & (1 << 4)) > 0)
                 {
                     return true;
                 }
                 return false;
             }
         }
         public static bool closeOption
         {
             get
             {
                 // Tests bit 0: 17 and 1 give true, 16 and 0 give false.
                 if ((closeStatus & 1) > 0)
                 {
                     return true;
                 }
                 return false;
             }
         }

         #endregion
         #region 颜色相关
         /// <summary>
         /// 前景色-已选中的
         /// </summary>
         public static string tSelectColor
         {
             // Colour text is stored and returned as given, with no parsing here; the six colour
             // properties differ only in the textColor or backGroundColor branch and the event
             // key.
             get { return  Configuration.getValue("system", "gridCorlorConfig", "textColor", "SelectedEvent"); }
             set { Configuration.setValue(value, "system", "gridCorlorConfig", "textColor", "SelectedEvent"); }
         }
         /// <summary>
         /// 前景色-放生的
         /// </summary>
         public static string tNormalColor
         {
             get { return Configuration.getValue("system", "gridCorlorConfig", "textColor", "NormalEvent"); }
             set { Configuration.setValue(value, "system", "gridCorlorConfig", "textColor", "NormalEvent"); }
         }
         /// <summary>
         /// 前景色-紧急的
         /// </summary>
         public static string tEmergencyColor
         {
             get { return Configuration.getValue("system", "gridCorlorConfig", "textColor", "EmergencyEvent"); }
             set { Configuration.setValue(value, "system", "gridCorlorConfig", "textColor", "EmergencyEvent"); }
         }
         /// <summary>
         /// 背景色-已选中的
         /// </summary>
         public static string bSelectColor
         {
             get { return Configuration.getValue("system", "gridCorlorConfig", "backGroundColor", "SelectedEvent"); }
             set { Configuration.setValue(value, "system", "gridCorlorConfig", "backGroundColor", "SelectedEvent"); }
         }
         /// <summary>
         /// 背景色-非紧急的
         /// </summary>
         public static string bNormalColor
         {
             get { return Configuration.getValue("system", "gridCorlorConfig", "backGroundColor", "NormalEvent"); }
             set { Configuration.setValue(value, "system", "gridCorlorConfig", "backGroundColor", "NormalEvent"); }
         }
         /// <summary>
         /// 背景色-紧急的
         /// </summary>
         public static string bEmergencyColor
         {
             get { return Configuration.getValue("system", "gridCorlorConfig", "backGroundColor", "EmergencyEvent"); }
             set { Configuration.setValue(value, "system", "gridCorlorConfig", "backGroundColor", "EmergencyEvent"); }
         }
         /// <summary>
         /// 恢复到默认值配置
         /// </summary>
         public static void colorSchemeToDefault()
         {
             // Copies each of the six values from the parallel defaultColor branch into
             // gridCorlorConfig through the setters; the defaults stay untouched, so this can run
             // any number of times.
             tSelectColor =  Configuration.getValue("system", "defaultColor", "textColor", "SelectedEvent"); 
             tNormalColor =Configuration.getValue("system", "defaultColor", "textColor", "NormalEvent");
             tEmergencyColor = Configuration.getValue("system", "defaultColor", "textColor", "EmergencyEvent"); 
             bSelectColor =Configuration.getValue("system", "defaultColor", "backGroundColor", "SelectedEvent"); 
             bNormalColor =Configuration.getValue("system", "defaultColor", "backGroundColor", "NormalEvent");
             bEmergencyColor = Configuration.getValue("system", "defaultColor", "backGroundColor", "EmergencyEvent"); 
         }
         #endregion
         #region 音频配置相关
         /// <summary>
         /// Same cached pattern as remoteOpenDoorAlarm; it holds the stored value only after init.
         /// </summary>
         public static bool switchVoice
         {
             get
             {
                 return _switchVoice;
             }
             set
             {
                 _switchVoice = value;
                 Configuration.setValue(value.ToString(), "system", "switchVoice");
             }
         }
         static bool _switchVoice;

         public static AlarmType voiceType
         {
             get
             {
                 return _voiceType; 
             }
             set
             {
                 _voiceType = value;
                 // Stored as the integer, not the name, so init's int.Parse reads it back;
                 // AudioAlarm saves as 0 and EventAlarm as 1, like the members they equal.
                 Configuration.setValue(((int)value).ToString(), "system", "voiceType");
             }
         }
         private static AlarmType _voiceType;

         /// <summary>
         /// 持续鸣叫
         /// </summary>
         public static bool Access0x83
         {
             get
             {
                 // This flag and the three after it, plus switchImportantVoice, have no cache:
                 // every get re-reads and parses the store, so an absent key throws on read.
                 return bool.Parse(Configuration.getValue("system", "Access0x83"));
             }
             set
             {
                 Configuration.setValue(value.ToString(), "system", "Access0x83");
             }
         }
         ///<summary>
         ///**点击查询出纳机**机构钱箱状态
         ///</summary>
         public static bool Cash111COutput
         {
             get
             {
                 return bool.Parse(Configuration.getValue("system", "Cash111COutput"));
             }
             set
             {
                 Configuration.setValue(value.ToString(), "system", "Cash111COutput");
             }
         }

         /// <summary>
         /// 进出识别未开门记录
         /// </summary>
         public static bool Access101COutput
         {
             get
             {
                 return bool.Parse(Configuration.getValue("system", "Access101COutput"));
             }
             set
             {
                 Configuration.setValue(value.ToString(), "system", "Access101COutput");
             }
         }
         /// <summary>
         /// 点击出纳机**钱箱受攻击记录
         /// </summary>
         public static bool Cash10e0Output
         {
             get
             {
                 return bool.Parse(Configuration.getValue("system", "Cash10e0Output"));
             }
             set
             {
                 Configuration.setValue(value.ToString(), "system", "Cash10e0Output");
             }
         }
         /// <summary>
         /// 非持续鸣叫
         /// </summary>
         public static bool switchImportantVoice
         {
             get
             {
                 return bool.Parse(Configuration.getValue("system", "switchImportantVoice"));
             }
             set
             {
                 Configuration.setValue(value.ToString(), "system", "switchImportantVoice");
             }
         }
         #endregion


         #region 自动启动相关
         /// <summary>
         /// 设置开机启动状态
         /// </summary>
         public static bool SetAutoStart()
         {
             // Writes under HKEY_LOCAL_MACHINE, which usually needs administrator rights; any
             // failure, such as denied access, a null entry assembly or an unparsable
             // startWithWindows, is caught and reported as false.
             try
             {
                 String path = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
                 // 获取应用程序名
                 String myName = Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name);
                 // 获取应用程序的完整路径
                 String appPath = AppDomain.CurrentDomain.BaseDirectory.ToLower() + myName + ".exe";
                 // Opened writable because the same handle may get SetValue or DeleteValue below.
                 RegistryKey key = Registry.LocalMachine.OpenSubKey(path, true);
                 if (key == null)
                     key = Registry.LocalMachine.CreateSubKey(path);
                 //如果开机启动
                 if(startWithWindows)
                 {
                     // isSeted is false for an entry with this name but another path, so such an
                     // entry is overwritten with the current path here.
                     if(isSeted==false)
                         key.SetValue(myName, appPath);
                 }
                 else
                 {
                     // Deletes only an entry whose path matches exactly; one with this name but
                     // another path stays in place.
                     if(isSeted)
                        key.DeleteValue(myName);
                 }
                 return true;
             }
             catch
             {
                 return false;
             }
         }
         /// <summary>
         /// 是否已设置开机启动
         /// </summary>
         public static bool isSeted
         {
             // True only when a Run value named after the entry assembly holds exactly the
             // lower-cased base directory plus name and ".exe"; string == is ordinal and
             // case-sensitive, so a value written with other casing reads as not set. Any
             // exception gives false.
             get
             {
                 Boolean isStart = false;
                 try
                 {
                     String path = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

                     // Name and path are built exactly as in SetAutoStart; the two must agree for
                     // this check to find the entry SetAutoStart wrote.
                     String myName = Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name);
                     String appPath = AppDomain.CurrentDomain.BaseDirectory.ToLower() + myName + ".exe";
                     RegistryKey key = Registry.LocalMachine.OpenSubKey(path, true);
                     if (key == null)
                         return isStart;
                     foreach (string keyName in key.GetValueNames())
                     {
                         if (keyName == myName && key.GetValue(myName).ToString() == appPath)
                         {
                             return true;
                         }
                     }

                 }
                 catch
                 {
                     isStart = false;
                 }
                 return isStart;
             }
         }
         #endregion





         /// <summary>
         /// Opens SOFTWARE\TorriMex\settings read-only; OpenSubKey returns null when the key is
         /// absent, and the caller must dispose the returned key.
         /// </summary>
         public static RegistryKey getReigisterKey()
         {
            return Registry.LocalMachine.OpenSubKey(@"SOFTWARE\TorriMex\settings",false);
         }

         public static void colseProgramByError(bool error)
         {
             // Environment.Exit does not return, so with error true the process ends with code -1
             // and Exit(0) runs only for false; errorClose is set first so code running during
             // shutdown can see it.
             if (error)
             {
                 errorClose = true;
                 Environment.Exit(-1);
             }
             Environment.Exit(0);
         }
    }
}
