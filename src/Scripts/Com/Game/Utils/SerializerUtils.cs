/*
 * Turns a UTF-8 table file into nested dictionaries by reflection. A bracketed header picks the
 * row class through BaseDataMgr, the next line maps tab-separated column names to public fields,
 * and each later line becomes one new instance keyed by its id or weaponId. ReadValue converts
 * each cell to its field's type.
 */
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
        /// 武器表没有id，以weaponId为键。已登记的表在文件中没有时也给出空表。
        /// </summary>
        public static object binaryDerialize(byte[] bytes)
        {
            Dictionary<string, Dictionary<string, object>> tables = new Dictionary<string, Dictionary<string, object>>();
            // Every registered table starts empty, so a table missing from the file still appears,
            // and the row write below finds its dictionary.
            foreach (string tableName in BaseDataConst.registerClzType().Keys)
            {
                tables.Add(tableName, new Dictionary<string, object>());
            }

            // The byte-order mark is dropped before splitting, and each line's trailing '\r' is
            // removed below, so CRLF files read like LF files.
            string[] lines = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF').Split('\n');
            string table = null;
            Type type = null;
            FieldInfo[] columns = null;
            FieldInfo keyField = null;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                // A header is a bracketed line with no tab; clearing columns makes the next
                // non-blank line the field-name row.
                if (line.StartsWith("[") && line.EndsWith("]") && line.IndexOf('\t') < 0)
                {
                    table = line.Substring(1, line.Length - 2);
                    type = BaseDataMgr.instance.getClzType(table);
                    columns = null;
                    continue;
                }

                string[] cells = line.Split('\t');
                if (columns == null)
                {
                    columns = new FieldInfo[cells.Length];
                    for (int c = 0; c < cells.Length; c++)
                    {
                        columns[c] = type.GetField(cells[c].Trim(), BindingFlags.Public | BindingFlags.Instance);
                    }
                    // The key field is looked up once per table, and its value must be a string,
                    // because the row write casts it.
                    keyField = type.GetField("id") ?? type.GetField("weaponId");
                    continue;
                }

                object row = Activator.CreateInstance(type);
                // String fields start as empty rather than null, so columns left out of the header
                // still read as "".
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (field.FieldType == typeof(string))
                    {
                        field.SetValue(row, string.Empty);
                    }
                }
                for (int c = 0; c < cells.Length; c++)
                {
                    columns[c].SetValue(row, ReadValue(columns[c].FieldType, cells[c]));
                }
                // Assigning through the indexer means a later row with the same key replaces the
                // earlier one.
                tables[table][(string)keyField.GetValue(row)] = row;
            }
            return tables;
        }

        /// <summary>
        /// 单元格转字段值：字符串原样；int、float、bool按不变区域解析，空单元格取默认值
        /// </summary>
        private static object ReadValue(Type fieldType, string cell)
        {
            if (fieldType == typeof(string))
            {
                return cell;
            }
            string text = cell.Trim();
            if (text.Length == 0)
            {
                // An empty cell gives the type's default: 0, 0f or false.
                return Activator.CreateInstance(fieldType);
            }
            if (fieldType == typeof(int))
            {
                return int.Parse(text, CultureInfo.InvariantCulture);
            }
            if (fieldType == typeof(float))
            {
                return float.Parse(text, CultureInfo.InvariantCulture);
            }
            // Any type other than string, int or float is parsed as a bool, so only "true" or
            // "false", in any letter case, is accepted.
            return bool.Parse(text);
        }
    }
}
