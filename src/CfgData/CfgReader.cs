using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CfgData
{
    /// <summary>
    /// 读取 Resources 里的 CSV 配置表
    /// </summary>
    public class CfgReader
    {
        /// <summary>
        /// Reads the CSV TextAsset name from Resources. The first line names the columns; every
        /// later non-empty line is a row keyed by its first cell, holding column name → cell.
        /// Cells are split on commas and trimmed. A missing file gives an empty table.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> LoadCfgDataFormCSV(string name)
        {
            var table = new Dictionary<string, Dictionary<string, string>>();
            TextAsset textAsset = Resources.Load<TextAsset>(name);
            if (textAsset == null)
            {
                DebugUtil.Error("配置表不存在：" + name);
                return table;
            }

            using (var reader = new StringReader(textAsset.text))
            {
                string line = reader.ReadLine();
                if (line == null)
                {
                    return table;
                }
                string[] columns = SplitLine(line);

                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }
                    string[] cells = SplitLine(line);
                    var row = new Dictionary<string, string>();
                    for (int i = 0; i < columns.Length && i < cells.Length; i++)
                    {
                        row[columns[i]] = cells[i];
                    }
                    table[cells[0]] = row;
                }
            }
            return table;
        }

        /// <summary>
        /// The cell of column in the row keyed row; null, with an error, when either is missing.
        /// </summary>
        public static string ReadCfg(string column, int row, Dictionary<string, Dictionary<string, string>> table)
        {
            Dictionary<string, string> rowData;
            string value;
            if (table != null && table.TryGetValue(row.ToString(), out rowData) && rowData.TryGetValue(column, out value))
            {
                return value;
            }
            DebugUtil.Error(string.Format("配置不存在：行 {0} 列 {1}", row, column));
            return null;
        }

        private static string[] SplitLine(string line)
        {
            string[] cells = line.Split(',');
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i] = cells[i].Trim();
            }
            return cells;
        }
    }
}
