// Stand-in for Chilkat's JsonObject (the Chilkat library is not served): only the members the project calls, on
// Newtonsoft.Json. Paths as the project writes them: dotted members, "[n]" indexes, "[i]"/"[j]" bound to I/J,
// quoted members such as entries[i].".tag". Missing members read as null / false / 0, arrays as size -1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Chilkat
{
    public class JsonObject
    {
        private JObject m_root = new JObject();

        public bool EmitCompact { get; set; } = true;
        public int I { get; set; }
        public int J { get; set; }

        public bool Load(string strJson)
        {
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(strJson ?? "")) { DateParseHandling = DateParseHandling.None })
                {
                    m_root = JObject.Load(reader);
                }
                return true;
            }
            catch (JsonException)
            {
                return false;
            }
        }

        public bool LoadSb(StringBuilder sb)
        {
            return Load(sb.GetAsString());
        }

        public string Emit()
        {
            return m_root.ToString(EmitCompact ? Formatting.None : Formatting.Indented);
        }

        public bool EmitSb(StringBuilder sb)
        {
            sb.Append(Emit());
            return true;
        }

        public bool WriteFile(string strPath)
        {
            try
            {
                File.WriteAllText(strPath, Emit());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string StringOf(string strPath)
        {
            JToken token = Find(strPath, false);
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }
            if (token is JValue value)
            {
                return token.Type == JTokenType.Boolean ? ((bool)value ? "true" : "false") : Convert.ToString(value.Value, CultureInfo.InvariantCulture);
            }
            return token.ToString(Formatting.None);
        }

        public bool BoolOf(string strPath)
        {
            JToken token = Find(strPath, false);
            return token != null && token.Type == JTokenType.Boolean && (bool)token;
        }

        public int IntOf(string strPath)
        {
            int.TryParse(StringOf(strPath), NumberStyles.Integer, CultureInfo.InvariantCulture, out int nValue);
            return nValue;
        }

        public int SizeOfArray(string strPath)
        {
            return Find(strPath, false) is JArray array ? array.Count : -1;
        }

        public bool UpdateString(string strPath, string strValue)
        {
            return Update(strPath, new JValue(strValue ?? ""));
        }

        public bool UpdateInt(string strPath, int nValue)
        {
            return Update(strPath, new JValue(nValue));
        }

        public bool UpdateBool(string strPath, bool bValue)
        {
            return Update(strPath, new JValue(bValue));
        }

        public bool AppendString(string strName, string strValue)
        {
            m_root[strName] = strValue;
            return true;
        }

        private bool Update(string strPath, JToken value)
        {
            JToken token = Find(strPath, true);
            if (token == null)
            {
                return false;
            }
            token.Replace(value);
            return true;
        }

        // Walks the path; with bCreate, missing members and array slots are made on the way.
        private JToken Find(string strPath, bool bCreate)
        {
            List<object> steps = Parse(strPath);
            JToken current = m_root;
            for (int nStep = 0; nStep < steps.Count && current != null; nStep++)
            {
                object step = steps[nStep];
                JToken made = nStep + 1 == steps.Count ? JValue.CreateNull() : steps[nStep + 1] is string ? (JToken)new JObject() : new JArray();
                if (step is string strName)
                {
                    JObject obj = current as JObject;
                    if (bCreate && obj != null && obj[strName] == null)
                    {
                        obj[strName] = made;
                    }
                    current = obj?[strName];
                }
                else
                {
                    int nIndex = (int)step;
                    JArray array = current as JArray;
                    while (bCreate && array != null && array.Count <= nIndex)
                    {
                        array.Add(made.DeepClone());
                    }
                    current = array != null && nIndex >= 0 && nIndex < array.Count ? array[nIndex] : null;
                }
            }
            return current;
        }

        // "a.b[i].\"c.d\"" -> "a", "b", I, "c.d"
        private List<object> Parse(string strPath)
        {
            List<object> steps = new List<object>();
            int nPos = 0;
            while (nPos < strPath.Length)
            {
                char ch = strPath[nPos];
                if (ch == '.')
                {
                    nPos++;
                }
                else if (ch == '[')
                {
                    int nEnd = strPath.IndexOf(']', nPos);
                    string strIndex = strPath.Substring(nPos + 1, nEnd - nPos - 1);
                    // Only "i" and "j" are bound here; Chilkat also binds "k" to its K property,
                    // while "[k]" here makes int.Parse throw.
                    steps.Add(strIndex == "i" ? I : strIndex == "j" ? J : int.Parse(strIndex, CultureInfo.InvariantCulture));
                    nPos = nEnd + 1;
                }
                else if (ch == '"')
                {
                    int nEnd = strPath.IndexOf('"', nPos + 1);
                    steps.Add(strPath.Substring(nPos + 1, nEnd - nPos - 1));
                    nPos = nEnd + 1;
                }
                else
                {
                    int nEnd = strPath.IndexOfAny(new[] { '.', '[' }, nPos);
                    if (nEnd < 0)
                    {
                        nEnd = strPath.Length;
                    }
                    steps.Add(strPath.Substring(nPos, nEnd - nPos));
                    nPos = nEnd;
                }
            }
            return steps;
        }
    }
}
