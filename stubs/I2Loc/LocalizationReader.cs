// Stand-in for the I2 Localization library's LocalizationReader (I2.Loc): reads CSV text.
// ReadCSV splits RFC-4180 CSV (quoted fields may hold the separator, quotes ("") and newlines).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
	public static class LocalizationReader
	{
		/// <summary>Returns the whole text of the file (src/MainConfig.cs passes it on to Import_CSV).</summary>
		public static string ReadCSVfile(string path, Encoding encoding)
		{
			return File.ReadAllText(path, encoding);
		}

		/// <summary>Splits CSV text into rows of fields. Blank lines are skipped.</summary>
		public static List<string[]> ReadCSV(string text, char separator = ',')
		{
			var rows = new List<string[]>();
			if (string.IsNullOrEmpty(text))
				return rows;

			var row = new List<string>();
			var field = new StringBuilder();
			bool inQuotes = false;
			bool fieldWasQuoted = false;
			int i = text[0] == '\uFEFF' ? 1 : 0;   // byte order mark

			while (i < text.Length)
			{
				char c = text[i];
				if (inQuotes)
				{
					if (c == '"')
					{
						if (i + 1 < text.Length && text[i + 1] == '"')
						{
							field.Append('"');
							i += 2;
							continue;
						}
						inQuotes = false;
					}
					else
					{
						field.Append(c);
					}
					i++;
					continue;
				}

				if (c == '"' && field.Length == 0 && !fieldWasQuoted)
				{
					inQuotes = true;
					fieldWasQuoted = true;
				}
				else if (c == separator)
				{
					row.Add(field.ToString());
					field.Clear();
					fieldWasQuoted = false;
				}
				else if (c == '\r' || c == '\n')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
						i++;
					row.Add(field.ToString());
					field.Clear();
					fieldWasQuoted = false;
					AddRow(rows, row);
					row.Clear();
				}
				else
				{
					field.Append(c);
				}
				i++;
			}

			if (field.Length > 0 || fieldWasQuoted || row.Count > 0)
			{
				row.Add(field.ToString());
				AddRow(rows, row);
			}
			return rows;
		}

		static void AddRow(List<string[]> rows, List<string> row)
		{
			bool blank = row.Count == 1 && row[0].Length == 0;
			if (!blank)
				rows.Add(row.ToArray());
		}
	}
}
