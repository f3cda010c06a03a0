// Stand-in for I2 Localization (I2.Loc): terms read from the "I2Languages" CSV TextAsset in Resources (first column the term, one column per language).
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	public class LanguageSource
	{
		readonly List<string> languages = new List<string>();
		readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();

		internal LanguageSource(List<string[]> rows)
		{
			if (rows.Count == 0) return;
			languages.AddRange(rows[0].Skip(1));
			foreach (string[] row in rows.Skip(1)) if (row[0].Length > 0) terms[row[0]] = row;
		}

		public List<string> GetLanguages() { return new List<string>(languages); }

		internal string Translate(string term, string language)
		{
			int column = languages.IndexOf(language) + 1;
			string[] row;
			return column > 0 && term != null && terms.TryGetValue(term, out row) && column < row.Length ? row[column] : null;
		}
	}

	public static class LocalizationManager
	{
		static List<LanguageSource> sources;
		static string currentLanguage = "English";

		public static List<LanguageSource> Sources
		{
			get
			{
				if (sources == null)
				{
					TextAsset csv = Resources.Load<TextAsset>("I2Languages");
					sources = csv == null ? new List<LanguageSource>() : new List<LanguageSource> { new LanguageSource(LocalizationReader.ReadCSV(csv.text)) };
				}
				return sources;
			}
		}

		public static string CurrentLanguage
		{
			get { return currentLanguage; }
			set { if (GetAllLanguages().Contains(value)) currentLanguage = value; }
		}

		public static List<string> GetAllLanguages() { return Sources.SelectMany(s => s.GetLanguages()).Distinct().ToList(); }

		internal static string GetTermTranslation(string term)
		{
			return Sources.Select(s => s.Translate(term, currentLanguage)).FirstOrDefault(t => t != null) ?? string.Empty;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string Term) { return LocalizationManager.GetTermTranslation(Term); }
	}

	public static class LocalizationReader
	{
		public static List<string[]> ReadCSV(string Text)
		{
			var rows = new List<string[]>();
			var row = new List<string>();
			var field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < Text.Length; i++)
			{
				char c = Text[i];
				if (quoted)
				{
					if (c != '"') field.Append(c);
					else if (i + 1 < Text.Length && Text[i + 1] == '"') { field.Append('"'); i++; }
					else quoted = false;
				}
				else if (c == '"') quoted = true;
				else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
				else if (c == '\n' || c == '\r')
				{
					if (c == '\r' && i + 1 < Text.Length && Text[i + 1] == '\n') i++;
					EndRow(rows, row, field);
				}
				else field.Append(c);
			}
			EndRow(rows, row, field);
			return rows;
		}

		static void EndRow(List<string[]> rows, List<string> row, StringBuilder field)
		{
			row.Add(field.ToString());
			field.Clear();
			if (row.Count > 1 || row[0].Length > 0) rows.Add(row.ToArray());
			row.Clear();
		}
	}
}
