/*
 * Removes JavaScript-style line and block comments with regular expressions, leaving string
 * literals, including @"..." forms, unchanged.
 */
using System;
using System.Text.RegularExpressions;
using Fenrolix.Interfaces;

namespace Fenrolix.Helpers
{
    internal class JavascriptHelper
    {
        public static string StripComments(string code)
        {
            string noComments = Regex.Replace(code, @"(@(?:""[^""]*"")+|""(?:[^""\n\\]+|\\.)*""|'(?:[^'\n\\]+|\\.)*')|//.*|/\*(?s:.*?)\*/", "$1");
            return noComments;
        }

        public static string RemoveComment(string codeString)
        {

            // The // branch consumes its line ending, so it is replaced by a newline; block
            // comments vanish and matched strings are returned as they were.
            return Regex.Replace(codeString, @"/\*(.*?)\*/|//(.*?)\r?\n|""((\\[^\n]|[^""\n])*)""|'((\\[^\n]|[^'\n])*)'|@(""[^""]*"")+",
                me => (me.Value.StartsWith("/*") || me.Value.StartsWith("//"))
                ? (me.Value.StartsWith("//") ? Environment.NewLine : "") : me.Value,
                RegexOptions.Singleline);
        }
    }
}
