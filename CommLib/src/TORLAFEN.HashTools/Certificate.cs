/*
 * Holds an application title, version and hash code, either given directly or parsed from a name
 * string. Parse accepts an assembly full name, taking PublicKeyToken as the hash code, or the
 * Name, Version=..., HashCode=... form that ToString writes. Any other input leaves the
 * placeholder title "Unknown App" with an empty version and hash code.
 */
using System;
using System.Text.RegularExpressions;

namespace TORLAFEN.HashTools
{
    public class Certificate
    {
        private string m_AppTitle;
        private string m_Version;
        private string m_HashCode;

        public string AppTitle
        {
            get { return m_AppTitle; }
        }

        public string Version
        {
            get { return m_Version; }
        }

        public string HashCode
        {
            get { return m_HashCode; }
        }

        public Certificate(string AppTitle, string Version, string HashCode)
        {
            m_AppTitle = AppTitle;
            m_Version = Version;
            m_HashCode = HashCode;
        }

        public Certificate(string Value)
        {
            Parse(Value);
        }

        public void Parse(string Value)
        {
            // Culture is captured but never used. The \b after Version= and after Culture=
            // requires each value to start with a letter, digit or underscore, so an empty version
            // makes the match fail.
            Regex reg1 = new Regex(@"^(?<AppName>.*?),\s\bVersion=\b(?<Version>.*?),\s\bCulture=\b(?<Culture>.*?),\s\bPublicKeyToken=(?<HashCode>.*)$");
            Regex reg2 = new Regex(@"^(?<AppName>.*?),\s\bVersion=\b(?<Version>.*?),\s\bHashCode=(?<HashCode>.*)$");
            Match Mat1 = reg1.Match(Value);
            Match Mat2 = reg2.Match(Value);

            // When both patterns match, the assembly full-name form is used.
            Match Mat = Mat1.Success ? Mat1 : Mat2.Success ? Mat2 : null;

            if (Mat != null)
            {
                m_AppTitle = Mat.Groups["AppName"].Value;
                m_Version = Mat.Groups["Version"].Value;
                m_HashCode = Mat.Groups["HashCode"].Value;
            }
            else
            {
                m_AppTitle = "Unknown App";
                m_Version = "";
                m_HashCode = "";
            }
        }

        public string AppTitleVersion
        {
            get
            {
                // E.g. title App and version 1.0 give "App 1.0".
                return String.Format("{0} {1}", m_AppTitle, m_Version);
            }
        }

        public string StrongName
        {
            get
            {
                return this.ToString();
            }
        }

        public override string ToString()
        {
            return String.Format("{0}, Version={1}, HashCode={2}", m_AppTitle, m_Version, m_HashCode);
        }
    }

}
