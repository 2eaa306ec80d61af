// Plain stand-in for I2 Localization: English terms read from a plain TERM=text file in Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        /// <summary>The terms file; a host may point it elsewhere (then call Reset).</summary>
        public static string TermsPath = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.txt");

        private static Dictionary<string, string> _terms;

        /// <summary>The term's text. A missing term (or file) returns the term itself rather than
        /// null, because callers pass the result straight to string.Format and Text.text.</summary>
        public static string Get(string term)
        {
            if (_terms == null) _terms = Load(TermsPath);
            string text;
            return term != null && _terms.TryGetValue(term, out text) ? text : term;
        }

        /// <summary>Drops the cached terms; the next Get reads the file again.</summary>
        public static void Reset()
        {
            _terms = null;
        }

        // One TERM=text line per term; "\n" in a text stands for a newline.
        private static Dictionary<string, string> Load(string path)
        {
            var terms = new Dictionary<string, string>();
            if (!File.Exists(path)) return terms;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                terms[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
            }
            return terms;
        }
    }
}
