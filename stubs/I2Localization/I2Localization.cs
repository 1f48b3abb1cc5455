// Stand-in for I2 Localization (I2.Loc: LocalizationManager, LanguageSourceData, LanguageData,
// LocalizationReader, eSpreadsheetUpdateMode): the current language and term lookup from spreadsheet
// sources. The global source is read on first use from the Resources text asset "I2Languages"
// (tab-separated, I2's layout: Key<TAB>Type<TAB>Desc<TAB><Language 1><TAB>...; a language header may
// carry its code as "Name [code]"). Engine.Reset forgets the sources and the current language.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms }

    public class LanguageData
    {
        public string Name;
        public string Code;
    }

    public class LanguageSourceData
    {
        public List<LanguageData> mLanguages = new List<LanguageData>();
        readonly Dictionary<string, List<string>> terms = new Dictionary<string, List<string>>();

        /// <summary>Imports a spreadsheet; Replace drops every term and language first. Returns "" (no error).</summary>
        public string Import_CSV(string Category, string CSVstring, eSpreadsheetUpdateMode UpdateMode = eSpreadsheetUpdateMode.Replace, char Separator = ',')
        {
            List<string[]> rows = LocalizationReader.ReadCSV(CSVstring, Separator);
            if (UpdateMode == eSpreadsheetUpdateMode.None || rows.Count == 0) return "";
            if (UpdateMode == eSpreadsheetUpdateMode.Replace) { mLanguages.Clear(); terms.Clear(); }
            string[] header = rows[0];
            var column = new int[header.Length];                // column -> language index
            for (int c = 3; c < header.Length; c++)
            {
                string name = header[c].Trim(), code = null;
                int open = name.LastIndexOf('[');
                if (open > 0 && name.EndsWith("]")) { code = name.Substring(open + 1, name.Length - open - 2); name = name.Substring(0, open).Trim(); }
                int index = mLanguages.FindIndex(l => l.Name == name);
                if (index < 0) { index = mLanguages.Count; mLanguages.Add(new LanguageData { Name = name, Code = code }); }
                column[c] = index;
            }
            for (int r = 1; r < rows.Count; r++)
            {
                string[] row = rows[r];
                if (row.Length == 0 || string.IsNullOrEmpty(row[0])) continue;
                string term = string.IsNullOrEmpty(Category) ? row[0] : Category + "/" + row[0];
                if (UpdateMode == eSpreadsheetUpdateMode.AddNewTerms && terms.ContainsKey(term)) continue;
                if (!terms.TryGetValue(term, out List<string> texts)) terms[term] = texts = new List<string>();
                for (int c = 3; c < row.Length && c < header.Length; c++)
                {
                    while (texts.Count <= column[c]) texts.Add(null);
                    texts[column[c]] = row[c];
                }
            }
            return "";
        }

        internal string Text(string term, int language)
        {
            if (language < 0 || !terms.TryGetValue(term, out List<string> texts) || language >= texts.Count) return null;
            return string.IsNullOrEmpty(texts[language]) ? null : texts[language];
        }
    }

    public static class LocalizationManager
    {
        static List<LanguageSourceData> sources;
        static string current;

        static LocalizationManager() { Engine.Resetting += () => { sources = null; current = null; }; }

        public static List<LanguageSourceData> Sources
        {
            get
            {
                if (sources == null)
                {
                    var global = new LanguageSourceData();
                    sources = new List<LanguageSourceData> { global };
                    TextAsset asset = Resources.Load<TextAsset>("I2Languages");
                    if (asset != null) global.Import_CSV(string.Empty, asset.text, eSpreadsheetUpdateMode.Replace, '\t');
                }
                return sources;
            }
        }

        /// <summary>
        /// Setting picks the sources' closest language name (exact, else one that starts with or contains
        /// the value, else the same name without its region); an unknown name keeps the current language.
        /// Until set, it is the system language if supported, else the first language.
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                if (string.IsNullOrEmpty(current))
                    current = Supported(Application.systemLanguage.ToString()) ?? (Sources[0].mLanguages.Count > 0 ? Sources[0].mLanguages[0].Name : "");
                return current;
            }
            set
            {
                string name = Supported(value);
                if (name != null) current = name;
            }
        }

        static string Supported(string language)
        {
            if (string.IsNullOrEmpty(language)) return null;
            var names = new List<string>();
            foreach (LanguageSourceData s in Sources) foreach (LanguageData l in s.mLanguages) names.Add(l.Name);
            StringComparison ic = StringComparison.OrdinalIgnoreCase;
            return names.Find(n => string.Equals(n, language, ic))
                ?? names.Find(n => n.StartsWith(language, ic))
                ?? names.Find(n => n.IndexOf(language, ic) >= 0)
                ?? names.Find(n => string.Equals(WithoutRegion(n), WithoutRegion(language), ic));
        }

        static string WithoutRegion(string name)
        {
            int open = name.IndexOf('(');
            return (open > 0 ? name.Substring(0, open) : name).Trim();
        }

        /// <summary>The term's text in the current language, else in the first language, else the term itself.</summary>
        public static string GetTermTranslation(string Term)
        {
            string language = CurrentLanguage;
            foreach (LanguageSourceData s in Sources)
            {
                string text = s.Text(Term, s.mLanguages.FindIndex(l => l.Name == language)) ?? s.Text(Term, 0);
                if (text != null) return text;
            }
            return Term;
        }

        /// <summary>Refreshes Localize components; there are none in this stand-in.</summary>
        public static void LocalizeAll(bool Force = false) { }
    }

    public static class LocalizationReader
    {
        public static string ReadCSVfile(string Path, Encoding encoding)
        {
            return File.ReadAllText(Path, encoding).Replace("\r\n", "\n").Replace('\r', '\n');
        }

        /// <summary>Splits a spreadsheet into rows of cells; a cell starting with a quote may hold separators,
        /// new lines and doubled quotes.</summary>
        internal static List<string[]> ReadCSV(string text, char separator)
        {
            var rows = new List<string[]>();
            var row = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false, started = false;
            for (int i = 0; i <= text.Length; i++)
            {
                char c = i < text.Length ? text[i] : '\n';
                if (quoted && i < text.Length)
                {
                    if (c != '"') cell.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"' && !started) { quoted = true; started = true; }
                else if (c == separator) { row.Add(cell.ToString()); cell.Clear(); started = false; }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row.Add(cell.ToString()); cell.Clear(); started = false;
                    if (row.Count > 1 || row[0].Length > 0) rows.Add(row.ToArray());
                    row.Clear();
                }
                else { cell.Append(c); started = true; }
            }
            return rows;
        }
    }
}
