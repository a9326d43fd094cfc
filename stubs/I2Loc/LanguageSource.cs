// Stand-in for the I2 Localization library's LanguageSource and LanguageData (I2.Loc):
// a table of terms, one translation per language, filled from CSV text by Import_CSV.
using System;
using System.Collections.Generic;

namespace I2.Loc
{
	public class LanguageData
	{
		public string Name;
	}

	public class LanguageSource
	{
		public List<LanguageData> mLanguages = new List<LanguageData>();

		// term -> one translation per entry of mLanguages (same index; shorter arrays mean empty cells)
		readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();

		/// <summary>
		/// Reads CSV text whose header is "Key,Language1,Language2,..." (columns named "Type" or "Desc"
		/// are skipped). Replace drops the current languages and terms first; the other modes update and
		/// add. Returns "" or an error text.
		/// </summary>
		public string Import_CSV(string category, string csv, eSpreadsheetUpdateMode mode, char separator)
		{
			List<string[]> rows = LocalizationReader.ReadCSV(csv, separator);
			if (rows.Count == 0)
				return "The CSV text has no header";

			if (mode == eSpreadsheetUpdateMode.Replace)
			{
				mLanguages.Clear();
				terms.Clear();
			}

			// column -> language index (-1: not a language column)
			string[] header = rows[0];
			var columnLanguage = new int[header.Length];
			columnLanguage[0] = -1;
			for (int column = 1; column < header.Length; column++)
			{
				string name = header[column].Trim();
				bool isLanguage = name.Length > 0
					&& !name.Equals("Type", StringComparison.OrdinalIgnoreCase)
					&& !name.Equals("Desc", StringComparison.OrdinalIgnoreCase);
				columnLanguage[column] = isLanguage ? GetOrAddLanguage(name) : -1;
			}

			for (int r = 1; r < rows.Count; r++)
			{
				string[] row = rows[r];
				string key = row[0].Trim();
				if (key.Length == 0)
					continue;
				if (!string.IsNullOrEmpty(category))
					key = category + "/" + key;

				string[] translations;
				if (!terms.TryGetValue(key, out translations))
					translations = new string[0];
				if (translations.Length < mLanguages.Count)
					Array.Resize(ref translations, mLanguages.Count);
				for (int column = 1; column < row.Length && column < header.Length; column++)
				{
					if (columnLanguage[column] >= 0)
						translations[columnLanguage[column]] = row[column];
				}
				terms[key] = translations;
			}
			return string.Empty;
		}

		int GetOrAddLanguage(string name)
		{
			for (int i = 0; i < mLanguages.Count; i++)
			{
				if (mLanguages[i].Name == name)
					return i;
			}
			mLanguages.Add(new LanguageData { Name = name });
			return mLanguages.Count - 1;
		}

		internal int GetLanguageIndex(string name)
		{
			for (int i = 0; i < mLanguages.Count; i++)
			{
				if (mLanguages[i].Name == name)
					return i;
			}
			return -1;
		}

		internal bool ContainsTerm(string term)
		{
			return terms.ContainsKey(term);
		}

		/// <summary>The translation of the term in the language at that index, or "" when the cell is empty.</summary>
		internal string GetTranslation(string term, int languageIndex)
		{
			string[] translations;
			if (languageIndex < 0 || !terms.TryGetValue(term, out translations) || languageIndex >= translations.Length)
				return string.Empty;
			return translations[languageIndex] ?? string.Empty;
		}
	}
}
