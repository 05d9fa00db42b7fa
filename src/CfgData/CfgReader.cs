using System;
using System.Collections.Generic;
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
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> LoadCfgDataFormCSV(string name)
        {
            var table = new Dictionary<string, Dictionary<string, string>>();
            string[] lines = Resources.Load<TextAsset>(name).text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            string[] columns = lines[0].Split(',');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split(',');
                var row = new Dictionary<string, string>();
                for (int j = 0; j < columns.Length && j < cells.Length; j++)
                {
                    row[columns[j]] = cells[j];
                }
                table[cells[0]] = row;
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
    }
}
