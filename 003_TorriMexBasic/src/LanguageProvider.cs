/*
 * Looks up UI text in Language.xml in the language folder. GetText loads the document once through
 * Init, selects a lan element by ID under the node for the given type, and returns the attribute
 * named by the current language setting; a missing file, a malformed document or a missing
 * attribute come back as fixed error strings rather than exceptions.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using DalsaVo;

namespace TorriMex.Basic
{
    public class LanguageProvider
    {
        private static XmlNode rootNode = null;
        /// <summary>
        /// Evaluated at type initialisation, which also creates the language folder through
        /// languagePath.
        /// </summary>
        private static string fileName = Path.Combine(EnvironmentInfo.languagePath, "Language.xml");
        private static XmlDocument doc = null;

        public static string GetText(string itemName, string typeName)
        {
            try
            {
                Init();
                // For root Language, typeName Menu and itemName Save this is
                // Language/Menu/lan[@ID='Save'].
                string xpath = string.Format("{0}/{1}/lan[@ID='" + itemName + "']", rootNode.Name, typeName);
                XmlNode node = doc.SelectSingleNode(xpath);
                if (node != null)
                {
                    return node.Attributes[EnvironmentInfo.language].Value;
                }
                return "解析错误";
            }
            catch (Exception ex)
            {
                Logger.Exception("解析语言出现异常" + fileName, ex);
                return "解析错误/Parse Error";
            }
           
        }

        private static void Init()
        {
            if (doc != null) return;
            doc = new XmlDocument();
            if (File.Exists(fileName))
                doc.Load(fileName);
            else
            {
                throw new Exception("语言配置文件不存在");
            }

            if (doc.ChildNodes.Count < 2)
            {
                throw new Exception("语言配置文件格式错误");
            }
            //第一个节点为<?xml version="1.0" encoding="UTF-8"?> 第二个节点为<Language Type="cbuilderConfig">
            rootNode = doc.ChildNodes[1];
        }
    }
}
