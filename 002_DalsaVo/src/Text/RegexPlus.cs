/*
 * Static regex helpers that check short input strings (IP addresses, phone numbers, ID numbers,
 * hex and plain text), cut values out of tagged or delimited text, and parse simple SQL INSERT and
 * UPDATE statements into dictionaries. The methods share no state and build a fresh Regex on each
 * call, so they can be called in any order. Most validators trim their input before matching. Most
 * extractors return the first match's trimmed value, which is the empty string when nothing
 * matches. Tag names and conditions from callers go into the patterns unescaped, so they are read
 * as regex syntax.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

namespace DalsaVo.Text
{
    public static class RegexPlus
    {
        /// <summary>
        /// IP是否满足规则
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkIP(string str)
        {
            return Regex.IsMatch(str.Trim(), @"^(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$");
        }

        /// <summary>
        /// 是否含有特殊符号
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkRegularLetters(string str)
        {
            // Empty input counts as valid here, unlike checkNumericOnly and the phone checks,
            // which return false.
            if (string.IsNullOrEmpty(str))
                return true;

            // Allows only the character range 一-龥, ASCII letters, digits and underscore; any other
            // symbol or inner space fails the match.
            return Regex.IsMatch(str.Trim(), @"^[一-龥a-zA-Z0-9_]*$");
        }

        /// <summary>
        /// 是否十六进制字符构成
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkHexLetterOnly(string str)
        {
            if (string.IsNullOrEmpty(str))
                return true;
            return Regex.IsMatch(str.Trim(), "^[0-9a-fA-F]*$");
        }


        /// <summary>
        /// 是否有纯数字构成
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkNumericOnly(string str)
        {
            if (string.IsNullOrEmpty(str))
                return false;
            // Empty input is rejected by the guard above, so the * quantifier only ever sees at
            // least one character.
            return Regex.IsMatch(str.Trim(), "^[0-9]*$");
        }

        /// <summary>
        /// 判断固定电话
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkTelePhone(string str)
        {
            if (string.IsNullOrEmpty(str))
                return false;
            // An area code of 0 plus 2-3 digits, a hyphen, then a 7-8 digit number, with an
            // optional hyphen and extension of 3 or more digits. For example "010-12345678" and
            // "0755-1234567-801" pass.
            return Regex.IsMatch(str.Trim(), @"^((0\d{2,3})-)(\d{7,8})(-(\d{3,}))?$");
        }


        /// <summary>
        /// 判断手机
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkCellPhone(string str)
        {
            if (string.IsNullOrEmpty(str))
                return false;
            // Exactly 11 digits, starting with 1 followed by 3, 5, 7 or 8.
            return Regex.IsMatch(str.Trim(), @"^1[3578][0-9]{9}$");
        }


        /// <summary>
        /// 判断身份证
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool checkPersonID(string str)
        {
            // Accepts 15 digits, 18 digits, or 17 digits ending in X or x.
            return Regex.IsMatch(str.Trim(), @"^(\d{15}$|^\d{18}$|^\d{17}(\d|X|x))$");
        }

        /// <summary>
        /// 根据正则获取字符串
        /// </summary>
        /// <param name="desStr"></param>
        /// <param name="srcStr"></param>
        /// <returns></returns>
        public static string getRegexData(string desStr, string srcStr)
        {
            if (string.IsNullOrEmpty(desStr))
                throw new ArgumentException("正则查询缺少条件");

            // The lookbehind and lookahead keep the tags themselves out of the match. Because
            // [.\s\S]+ is greedy, repeated tags span from the first opening tag to the last
            // closing one: "<a>1</a><a>2</a>" with desStr "a" yields "1</a><a>2".
            Regex reg = new Regex(string.Format(@"(?<=(<{0}>))[.\s\S]+(?=(</{0}>))", desStr), RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            string res = reg.Match(srcStr).Value.Trim();
            return res;
        }

        public static List<string> getRegexParms(string srcStr)
        {
            if (string.IsNullOrEmpty(srcStr))
                throw new ArgumentException("正则查询缺少条件");

            // Collects every run of word characters that follows an '@', in order and with
            // duplicates kept. For example "where id=@id and n=@name" gives ["id", "name"].
            Regex reg = new Regex(@"(?<=(@))[\w]+", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            MatchCollection matchRes = reg.Matches(srcStr);

            List<string> parms = new List<string>();
            foreach (Match match in matchRes)
                parms.Add(match.Value.Trim());

            return parms;
        }

        public static string getValueByRegText(string srcStr, string regCmd)
        {
            if (string.IsNullOrEmpty(srcStr) || string.IsNullOrEmpty(regCmd))
                throw new ArgumentException("正则查询缺少条件");

            // regCmd is a caller-supplied pattern. Only the first match is used.
            Regex reg = new Regex(regCmd, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            return reg.Match(srcStr).Value.Trim();
        }

        /// <summary>
        /// 将 key=value,key=value,... 结构的字符创依次加入字典中
        /// </summary>
        /// <param name="text"></param>
        /// <param name="dicList"></param>
        public static void getKeyValueFromText(string text, Dictionary<string, string> dicList)
        {
            // The dictionary is emptied first, so it ends up holding only pairs from this text.
            dicList.Clear();

            // Keys and values are runs of word characters and apostrophes around '='. For example
            // "name='abc' and id = 5" fills name -> abc and id -> 5.
            Regex reg = new Regex(@"(?<key>[\w']+)[\s]*=[\s]*(?<value>[\w']+)");

            //  截取查询到的参数 from table where  conditon1=xx and conditon2 = xx and(or)
            MatchCollection mc = reg.Matches(text);
            foreach (Match m in mc)
            {
                // Quotes are stripped from the value only. Dictionary.Add throws if the same key
                // appears twice in the text.
                dicList.Add(m.Groups["key"].Value.Trim(), m.Groups["value"].Value.Trim('\'').Trim());
            }
        }

        public static string getTextBeforeCondition(string text, string condition)
        {

            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(condition))
                throw new ArgumentException("正则查询缺少条件");

            // The greedy [\S\s]+ stops before the last occurrence of condition, matched
            // case-insensitively. For example "a where b where c" with "where" gives "a where b".
            Regex reg = new Regex(string.Format(@"[\S\s]+(?=({0}))", condition), RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            return reg.Match(text).Value.Trim();
        }

        public static string getTextAfterCondition(string text,string condition)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(condition))
                throw new ArgumentException("正则查询缺少条件");

            // The match begins right after the first occurrence of condition and runs to the end.
            // For example "a where b where c" with "where" gives "b where c".
            Regex reg = new Regex(string.Format(@"(?<=({0}))[\s\S]+", condition), RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            return reg.Match(text).Value.Trim();
        }

        /// <summary>
        /// 根据条件返回指定字符后面括号中的内容
        /// </summary>
        /// <param name="text"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static string getTextInBracketsAfterCondtion(string text,string condition)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(condition))
                throw new ArgumentException("正则查询缺少条件");

            // Takes the text after condition, optional whitespace and '(' up to the first ')'. For
            // example "id in (1,2,3)" with "in" gives "1,2,3". Nested brackets end at the inner
            // ')'.
            Regex reg = new Regex($@"(?<=({condition})[\s]*\()[^\)]+", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);

            return reg.Match(text).Value.Trim();
        }

        public static Dictionary<string,object> getAnalysisDictionary(string text)
        {
            if (string.IsNullOrEmpty(text))
                throw new ArgumentException("正则消息内容");

            // Group 1 captures the opening tag inside the lookbehind, and \1 requires the same tag
            // to follow. The lazy [\w]*? keeps each value to word characters only.
            Regex reg = new Regex(@"(?<=(<\w+>))[\w]*?(?=(\1))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);

            Dictionary<string, object> dic = new Dictionary<string, object>();

            // Removing every '/' turns closing tags into copies of the opening tags so \1 can
            // match them. For example "<id>5</id><name>ab</name>" becomes
            // "<id>5<id><name>ab<name>" and yields id -> 5 and name -> ab. Slashes inside values
            // are removed too.
            MatchCollection mc = reg.Matches(text.Replace("/", ""));
            if (mc != null&&mc.Count>0)
            {
                for (int i = 0; i < mc.Count; i++)
                {
                    // The key is the tag name with its angle brackets removed. A repeated tag name
                    // makes Dictionary.Add throw.
                    dic.Add(mc[i].Groups[1].Value.Replace("<", "").Replace(">", ""), mc[i].Value);
                }
            }

            return dic;
        }

        /// <summary>
        /// 是否是字符串十六进制字符串(0x,xxFF)
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static bool isHexStr(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                throw new ArgumentNullException("空的字符串");
            }

          // An optional 0x or 0X prefix, then two or more hex digits. An odd digit count such as
          // "ABC" also passes.
          return  Regex.IsMatch(text, @"^(0x|0X)?[0-9A-Fa-f]{2,}$");
        }

        /// <param name="insertSql"></param>
        /// <returns></returns>
        public static Dictionary<string,Dictionary<string,string>> paramInsertSql(string insertSql)
        {
            if (string.IsNullOrWhiteSpace(insertSql))
            {
                throw new ArgumentNullException("空的字符串");
            }
            //返回的结果
            Dictionary<string, Dictionary<string,string>> dicRes = new Dictionary<string, Dictionary<string, string>>();

            //提取属性名
            Regex reg = new Regex(@"(?<=(\()).*?(?=(\)))", RegexOptions.IgnoreCase | RegexOptions.Multiline);

            if (reg.IsMatch(insertSql))
            {
                //转移条数
                MatchCollection mc = reg.Matches(insertSql);

                // The first bracket group is the column list and every later group is one row of
                // values, so at least one row is needed.
                if (mc.Count >= 2)
                {
                    //属性名
                    string[] colNames = mc[0].Value.Split(',');

                    string[] values =null;
                    Dictionary<string, string> dicItem = null;
                    for (int ii = 1; ii < mc.Count; ii++)
                    {
                        dicItem = new Dictionary<string, string>();
                        // Splits only on commas followed by an even number of quotes, which keeps
                        // commas inside quoted strings. For example "1,'a,b'" splits into "1" and
                        // "'a,b'". Values keep their quotes and spaces.
                        values = Regex.Split(mc[ii].Value, @",(?=(?:[^']*'[^']*')*[^']*$)");
                        //每个值加入到字典中
                        for (int jj = 0; jj < colNames.Length && jj < values.Length; jj++)
                        {
                            // Column names are trimmed and lowercased. A repeated column name
                            // makes Add throw.
                            dicItem.Add(colNames[jj].Trim().ToLower(), values[jj]);
                        }

                        // Rows are keyed "1", "2", ... in the order they appear.
                        dicRes.Add(ii.ToString(), dicItem);
                    }
                }
            }

            return dicRes;
        }

        /// <summary>
        /// 分析update语句 返回更新信息字典
        /// </summary>
        /// <param name="updateSql"></param>
        /// <returns></returns>
        public static Dictionary<string, string> paramUpdateSql(string updateSql)
        {
            if (string.IsNullOrWhiteSpace(updateSql))
            {
                throw new ArgumentNullException("空的字符串");
            }

            // Matches "name = value" pairs where the value is a :parameter, a quoted string or a
            // word, and also "name in" fragments. For example "set name='a', age=:age where id=3"
            // yields name -> a, age -> :age and id -> 3.
            Regex reg = new Regex(@"(\b\w+\b)\s*(=|in)\s*(?:(\:\w*)|'([^']*)'|\w*)", RegexOptions.IgnoreCase | RegexOptions.Multiline);

            if (reg.IsMatch(updateSql))
            {
                Dictionary<string, string> dicRes = new Dictionary<string, string>();
                MatchCollection mc = reg.Matches(updateSql);
                string[] tmp;
                foreach (var item in mc)
                {
                    //以=分隔 属性名和参数
                    tmp = item.ToString().Split('=');
                    // Fragments without '=' (the "in" matches) are skipped here and handled below.
                    if (tmp != null&&tmp.Length>1)
                    {
                       string key = tmp[0].Trim().ToLower();
                       // The first value for a key wins, so a column both set and used in WHERE
                       // keeps its SET value.
                       if (!dicRes.ContainsKey(key))
                           dicRes.Add(key, tmp[1].Trim().Trim('\''));
                    }
                }

                //特殊处理in的情况
                string inCheck = @"\b\w+\b\s+in\s+\((.*?)\)";
                //存在in的情况
                if(Regex.IsMatch(updateSql,inCheck))
                {
                    MatchCollection inCols = Regex.Matches(updateSql, inCheck);
                    foreach (var item in inCols)
                    {
                        //以in分成两部分 存在于字典中
                            string[] valCols = Regex.Split(item.ToString(), @"\s+in\s+");
                        if(valCols.Length > 1)
                        {
                            // Stores the bracketed list with its brackets. For example "id in
                            // (1,2)" gives id -> "(1,2)". Add throws if that key was already
                            // stored by the loop above.
                            dicRes.Add(valCols[0].ToLower(), valCols[1]);
                        }
                    }
                }

                return dicRes;
            }
            else
                return null;
        }

        /// <summary>
        /// 字节BitConverter在不听平台下转换的字符串能否和字节直接进行转换
        /// </summary>
        /// <param name="str"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static bool isBytes2StrWithBitConver(string str, string condition = @"^([0-9A-Fa-f]{2}-)+([0-9A-Fa-f]{2})?$")
        {
            bool res = false;
            // Null, empty or whitespace input returns false without matching.
            if (!string.IsNullOrWhiteSpace(str))
            {
                Regex reg = new Regex(condition, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
                res = reg.IsMatch(str);
            }
            return res;
        }
    }
}
