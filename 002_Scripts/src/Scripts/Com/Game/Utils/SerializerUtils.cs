using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using Com.Game.StaticVo.Manager;

namespace Scripts.Com.Game.Utils
{
    /// <summary>
    /// 静态数据读取。数据文件为UTF-8纯文本：每个表以一行[StaticXxxVo]开始，下一行是制表符分隔的字段名，
    /// 之后每行一条记录；空行和#开头的行忽略。数值按不变区域解析。
    /// </summary>
    public class SerializerUtils
    {
        /// <summary>
        /// 读成 表名 → (id → 行对象) 的Dictionary&lt;string, Dictionary&lt;string, object&gt;&gt;，按文件顺序；
        /// 武器表没有id，以weaponId为键。已登记的表在文件中没有时也给出空表；格式错误时抛出FormatException并指明表和行号。
        /// </summary>
        public static object binaryDerialize(byte[] bytes)
        {
            Dictionary<string, Dictionary<string, object>> tables = new Dictionary<string, Dictionary<string, object>>();
            foreach (string tableName in BaseDataConst.registerClzType().Keys)
            {
                tables.Add(tableName, new Dictionary<string, object>());
            }

            string[] lines = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF').Split('\n');
            List<string> readTables = new List<string>();
            string table = null;
            Type type = null;
            FieldInfo[] columns = null;
            FieldInfo keyField = null;
            for (int i = 0; i < lines.Length; i++)
            {
                int lineNo = i + 1;
                string line = lines[i].TrimEnd('\r');
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                if (line.StartsWith("[") && line.EndsWith("]") && line.IndexOf('\t') < 0)
                {
                    table = line.Substring(1, line.Length - 2);
                    type = BaseDataMgr.instance.getClzType(table);
                    if (type == null)
                    {
                        throw Error(table, lineNo, "unknown table");
                    }
                    if (readTables.Contains(table))
                    {
                        throw Error(table, lineNo, "table appears twice");
                    }
                    readTables.Add(table);
                    columns = null;
                    continue;
                }
                if (table == null)
                {
                    throw Error("", lineNo, "line outside any [table] block");
                }

                string[] cells = line.Split('\t');
                if (columns == null)
                {
                    columns = new FieldInfo[cells.Length];
                    for (int c = 0; c < cells.Length; c++)
                    {
                        FieldInfo field = type.GetField(cells[c].Trim(), BindingFlags.Public | BindingFlags.Instance);
                        if (field == null)
                        {
                            throw Error(table, lineNo, "unknown field '" + cells[c].Trim() + "'");
                        }
                        if (Array.IndexOf(columns, field) >= 0)
                        {
                            throw Error(table, lineNo, "field '" + field.Name + "' listed twice");
                        }
                        columns[c] = field;
                    }
                    keyField = type.GetField("id") ?? type.GetField("weaponId");
                    if (Array.IndexOf(columns, keyField) < 0)
                    {
                        throw Error(table, lineNo, "no '" + keyField.Name + "' column");
                    }
                    continue;
                }

                if (cells.Length != columns.Length)
                {
                    throw Error(table, lineNo, cells.Length + " cells, the header has " + columns.Length);
                }
                object row = Activator.CreateInstance(type);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (field.FieldType == typeof(string))
                    {
                        field.SetValue(row, string.Empty);
                    }
                }
                for (int c = 0; c < cells.Length; c++)
                {
                    columns[c].SetValue(row, ReadValue(columns[c], cells[c], table, lineNo));
                }

                string key = (string)keyField.GetValue(row);
                if (key.Length == 0)
                {
                    throw Error(table, lineNo, "empty " + keyField.Name);
                }
                if (tables[table].ContainsKey(key))
                {
                    throw Error(table, lineNo, keyField.Name + " '" + key + "' appears twice");
                }
                tables[table].Add(key, row);
            }
            return tables;
        }

        /// <summary>
        /// 单元格转字段值：字符串原样；int、float、bool按不变区域解析，空单元格取默认值
        /// </summary>
        private static object ReadValue(FieldInfo field, string cell, string table, int lineNo)
        {
            Type fieldType = field.FieldType;
            if (fieldType == typeof(string))
            {
                return cell;
            }
            if (fieldType != typeof(int) && fieldType != typeof(float) && fieldType != typeof(bool))
            {
                throw Error(table, lineNo, "field '" + field.Name + "' has unsupported type " + fieldType.Name);
            }
            string text = cell.Trim();
            if (text.Length == 0)
            {
                return Activator.CreateInstance(fieldType);
            }
            int intValue;
            float floatValue;
            bool boolValue;
            if (fieldType == typeof(int))
            {
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
                {
                    return intValue;
                }
            }
            else if (fieldType == typeof(float))
            {
                if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
                {
                    return floatValue;
                }
            }
            else if (bool.TryParse(text, out boolValue))
            {
                return boolValue;
            }
            throw Error(table, lineNo, "bad " + fieldType.Name + " '" + text + "' for field '" + field.Name + "'");
        }

        private static FormatException Error(string table, int lineNo, string message)
        {
            return new FormatException("BinaryData line " + lineNo + " [" + table + "]: " + message);
        }
    }
}
