// Stand-in for the I2 Localization library's LocalizationManager (I2.Loc): loads the terms file
// Resources/Localization (CSV: Key, then one column per language) at first use into Sources[0],
// keeps the current language and translates terms.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static List<LanguageSource> sources;
		static string currentLanguage;   // a name from a source's mLanguages, or null before any valid set

		static LocalizationManager()
		{
			Engine.Resetting += Clear;
		}

		static void Clear()
		{
			sources = null;
			currentLanguage = null;
		}

		public static List<LanguageSource> Sources
		{
			get
			{
				EnsureLoaded();
				return sources;
			}
		}

		/// <summary>
		/// The current language's name as the source spells it. Setting accepts a language by name or
		/// by name without its region ("German" matches "German (Standard)" and the other way round);
		/// unknown or empty names are ignored. Before any valid set it is the first language.
		/// </summary>
		public static string CurrentLanguage
		{
			get
			{
				EnsureLoaded();
				LanguageData language = FindLanguage(currentLanguage);
				if (language != null)
					return language.Name;
				LanguageData first = FirstLanguage();
				return first != null ? first.Name : string.Empty;
			}
			set
			{
				EnsureLoaded();
				LanguageData language = FindLanguage(value);
				if (language != null)
					currentLanguage = language.Name;
			}
		}

		/// <summary>
		/// The term in the current language; an empty cell falls back to the first language, an unknown
		/// term (or one with no text at all) gives the term itself. Never null.
		/// </summary>
		public static string GetTermTranslation(string Term)
		{
			if (string.IsNullOrEmpty(Term))
				return string.Empty;
			string language = CurrentLanguage;
			foreach (LanguageSource source in Sources)
			{
				if (!source.ContainsTerm(Term))
					continue;
				string text = source.GetTranslation(Term, source.GetLanguageIndex(language));
				if (text.Length == 0)
					text = source.GetTranslation(Term, 0);
				if (text.Length > 0)
					return text;
			}
			return Term;
		}

		/// <summary>There are no Localize components to refresh: labels read GetTermTranslation themselves.</summary>
		public static void LocalizeAll(bool Force)
		{
		}

		static void EnsureLoaded()
		{
			if (sources != null)
				return;
			sources = new List<LanguageSource>();
			var source = new LanguageSource();
			var asset = Resources.Load<TextAsset>("Localization");
			if (asset != null)
				source.Import_CSV(string.Empty, asset.text, eSpreadsheetUpdateMode.Replace, ',');
			else
				Engine.Log("[I2] Resources/Localization not found: no terms loaded");
			sources.Add(source);
		}

		static LanguageData FirstLanguage()
		{
			foreach (LanguageSource source in sources)
			{
				if (source.mLanguages.Count > 0)
					return source.mLanguages[0];
			}
			return null;
		}

		static LanguageData FindLanguage(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			foreach (LanguageSource source in sources)
			{
				foreach (LanguageData language in source.mLanguages)
				{
					if (string.Equals(language.Name, name, StringComparison.OrdinalIgnoreCase))
						return language;
				}
			}
			string wanted = WithoutRegion(name);
			foreach (LanguageSource source in sources)
			{
				foreach (LanguageData language in source.mLanguages)
				{
					if (string.Equals(WithoutRegion(language.Name), wanted, StringComparison.OrdinalIgnoreCase))
						return language;
				}
			}
			return null;
		}

		// "German (Standard)" -> "German"
		static string WithoutRegion(string name)
		{
			int cut = name.IndexOf(" (", StringComparison.Ordinal);
			return (cut >= 0 ? name.Substring(0, cut) : name).Trim();
		}
	}
}
