using TorriMex.Common;
using System;
using System.Reflection;
using TorriMex.ServiceOperation.Device;
using System.Windows;
using TorriMex.Basic;
using Microsoft.Win32;
namespace TorriMex.Module.MainFrame.ViewModels
{
    public class AboutViewModel : ChildWindowViewModelBase
    {
        public override string Title
        {
            get
            {
                // The title is built from ProductName, so it follows the registry branding
                // decision made in the constructor.
                return string.Format("关于{0}", ProductName);
            }
        }
        public static string defaultProductName
        {
            get
            {
                return "ALAND金融安防设备监控平台客户端";
            }
        }
        public string defaultCompanyName
        {
            get{
                return "示例电子厂";
            }
        }
        public string DefaultProductName
        {
            get
            {
                return "ALAND金融安防设备监控平台客户端";
            }
        }
        bool isSysania = true;
        public string ProductName
        {
            get
            {
                if (isSysania)
                    return DefaultProductName;
                return "金融安防设备监控平台客户端";
            }
        }

        public string Copyright
        {
            get
            {
                // The year is taken from the local clock on each read, not fixed when the assembly
                // is built.
                return string.Format("Copyright (C) {0} Sysania. AllRights Reserved", DateTime.Now.Year);
            }
        }
        public bool CopyrightVisible
        {
            get
            {
                return isSysania;
            }
        }
        public string CompanyName { get; private set; }
        public AboutViewModel() : base(WindowNames.About)
        {
            // This is set before the registry lookup so that a missing key leaves the default
            // company in place.
            CompanyName = defaultCompanyName;
            RegistryKey key = EnvironmentInfo.getReigisterKey();
            if(key!=null)
            {
                // Only the exact string "0" switches to the unbranded name and the registry
                // company. A missing value reads as an empty string, and a missing company
                // keeps the default company name.
                if(Convert.ToString(key.GetValue("isaland"))=="0")
                {
                    isSysania = false;
                    CompanyName = Convert.ToString(key.GetValue("company", defaultCompanyName));
                }
            }
        }


        public string ClientVersion
        {
            get
            {
                // Version of the assembly running this code, shown in the usual four-part dotted
                // form such as 1.2.0.0.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }
        public string ServerVersion
        {
            get
            {                
                // A new DeviceManagement is created on every read, and the result is not cached.
                return new DeviceManagement().getServerVersion();
            }
        }

        /// <summary>
        /// 服务端获取的描述
        /// </summary>
        public string ServerDes 
        {
            get
            {
                return new DeviceManagement().getServerVersionInfo().codeVersion;
            }
        }
        /// <summary>
        /// 打包时的描述
        /// </summary>
        public string ClientDes
        {
            get
            {
                // Returns the first AssemblyDescriptionAttribute found; an assembly without one
                // yields an empty string.
                var attrs = Assembly.GetExecutingAssembly().GetCustomAttributes(true);
                foreach (var attr in attrs)
                {
                    if (attr is AssemblyDescriptionAttribute)
                    {
                        return (attr as AssemblyDescriptionAttribute).Description;
                    }
                }
                return "";
            }
        }
    }
}
