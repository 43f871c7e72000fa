using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;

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
            bool res = true;
            string OldFile = string.Empty;
            try
            {
                if (File.Exists(fileName))
                {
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
                if (File.Exists(OldFile))
                {
                    File.Copy(OldFile, fileName, true);
                }
                res = false;
            }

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
        /// <returns>default(T) when the file is missing, unreadable or holds a type that T is not made of</returns>
        public T DeSerialize<T>(string fileName)
        {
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
                    helper.Binder = new TypeBinder(typeof(T));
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

        /// <summary>
        /// Lets the formatter create only the types that the requested type is made of: itself, its
        /// generic arguments and array elements, the types of its serialized fields, and for a
        /// dictionary its pairs and default comparer. Any other type in the file stops the read.
        /// Names are compared without version, culture or key, as the formatter's simple style reads them.
        /// </summary>
        private class TypeBinder : SerializationBinder
        {
            private readonly Dictionary<string, Type> allowed = new Dictionary<string, Type>();

            public TypeBinder(Type root)
            {
                add(root);
            }

            private static string key(string typeName, string assemblyName)
            {
                return Regex.Replace(typeName, @",\s*(Version|Culture|PublicKeyToken)=[^,\]]*", "") + ", " + new AssemblyName(assemblyName).Name;
            }

            private void add(Type type)
            {
                if (type.IsArray)
                {
                    add(type.GetElementType());
                    return;
                }
                if (type.FullName == null || allowed.ContainsKey(key(type.FullName, type.Assembly.FullName)))
                    return;
                allowed.Add(key(type.FullName, type.Assembly.FullName), type);
                if (type.IsGenericType)
                {
                    var args = type.GetGenericArguments();
                    foreach (var arg in args)
                        add(arg);
                    if (type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                    {
                        add(typeof(KeyValuePair<,>).MakeGenericType(args));
                        add(typeof(EqualityComparer<>).MakeGenericType(args[0]).GetProperty("Default").GetValue(null).GetType());
                    }
                }
                if (!typeof(ISerializable).IsAssignableFrom(type))
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!field.IsNotSerialized)
                            add(field.FieldType);
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type;
                if (!allowed.TryGetValue(key(typeName, assemblyName), out type))
                    throw new SerializationException("文件中的类型不可读取: " + typeName);
                return type;
            }
        }
    }
}
