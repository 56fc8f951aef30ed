using System.Collections.Generic;
using System.Text;

namespace VelsaVio.UI
{
	public static class TablePrinter
	{
		/// <summary>
		/// One line per row, cells padded to their column's widest cell and joined by " | ", with a
		/// dashed line after the first row. Short rows just end early.
		/// </summary>
		public static string GetDataInTableFormat(List<string[]> rows)
		{
			List<int> widths = new List<int>();
			foreach (string[] row in rows)
			{
				for (int i = 0; i < row.Length; i++)
				{
					int len = (row[i] ?? string.Empty).Length;
					if (i == widths.Count)
						widths.Add(len);
					else if (len > widths[i])
						widths[i] = len;
				}
			}

			StringBuilder sb = new StringBuilder();
			for (int r = 0; r < rows.Count; r++)
			{
				if (r > 0)
					sb.Append('\n');

				List<string> cells = new List<string>();
				for (int i = 0; i < rows[r].Length; i++)
					cells.Add((rows[r][i] ?? string.Empty).PadRight(widths[i]));
				sb.Append(string.Join(" | ", cells.ToArray()).TrimEnd());

				if (r == 0 && rows.Count > 1)
				{
					List<string> dashes = new List<string>();
					foreach (int w in widths)
						dashes.Add(new string('-', w));
					sb.Append('\n').Append(string.Join("-+-", dashes.ToArray()));
				}
			}
			return sb.ToString();
		}
	}
}
