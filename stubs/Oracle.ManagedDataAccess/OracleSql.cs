// Part of the stand-in for ODP.NET (Oracle.ManagedDataAccess): adapts the Oracle SQL text that
// MariaDB's Oracle mode does not take as it is, before it is handed on to MariaDB.
using System;
using System.Collections.Generic;
using System.Text;

namespace Oracle.ManagedDataAccess.Client
{
    internal static class OracleSql
    {
        /// <summary>
        /// Words that Oracle allows as column names and aliases but MariaDB reserves: the project's
        /// SQL reads t_config's column <c>key</c> and uses <c>describe</c> as an alias.
        /// </summary>
        private static readonly HashSet<string> ReservedInMariaDb = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "KEY",
            "DESCRIBE"
        };

        /// <summary>
        /// Only queries and data changes are rewritten; DDL (PRIMARY KEY, ...) goes on untouched.
        /// </summary>
        private static readonly HashSet<string> DataStatements = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT",
            "WITH",
            "INSERT",
            "UPDATE",
            "DELETE",
            "MERGE"
        };

        /// <summary>
        /// Puts backticks round each word of ReservedInMariaDb that stands outside string literals,
        /// quoted identifiers and comments, in a statement that starts with SELECT, WITH, INSERT,
        /// UPDATE, DELETE or MERGE (an opening parenthesis may come first). A ? there followed by a
        /// word ("t.pcode=?and") gets a space after it: Oracle takes every ? as a positional
        /// placeholder, MySqlConnector would read "?and" as a named parameter.
        /// </summary>
        public static string QuoteReservedWords(string sql)
        {
            if (string.IsNullOrEmpty(sql) || !DataStatements.Contains(FirstWord(sql)))
            {
                return sql;
            }
            var result = new StringBuilder(sql.Length + 8);
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int end;
                if (c == '\'' || c == '"' || c == '`')
                {
                    end = SkipQuoted(sql, i, c);
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    end = sql.IndexOf('\n', i);
                    end = end < 0 ? sql.Length : end;
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    end = end < 0 ? sql.Length : end + 2;
                }
                else if (c == '?' && i + 1 < sql.Length && IsWordPart(sql[i + 1]))
                {
                    result.Append("? ");
                    i++;
                    continue;
                }
                else if (IsWordStart(c))
                {
                    end = i + 1;
                    while (end < sql.Length && IsWordPart(sql[end]))
                    {
                        end++;
                    }
                    string word = sql.Substring(i, end - i);
                    if (ReservedInMariaDb.Contains(word))
                    {
                        result.Append('`').Append(word).Append('`');
                        i = end;
                        continue;
                    }
                }
                else
                {
                    end = i + 1;
                }
                result.Append(sql, i, end - i);
                i = end;
            }
            return result.ToString();
        }

        private static string FirstWord(string sql)
        {
            int start = 0;
            while (start < sql.Length && (char.IsWhiteSpace(sql[start]) || sql[start] == '('))
            {
                start++;
            }
            int end = start;
            while (end < sql.Length && IsWordPart(sql[end]))
            {
                end++;
            }
            return sql.Substring(start, end - start);
        }

        /// <summary>
        /// The index just past the literal or quoted identifier opened at start; a doubled quote
        /// character inside stands for itself.
        /// </summary>
        private static int SkipQuoted(string sql, int start, char quote)
        {
            int i = start + 1;
            while (i < sql.Length)
            {
                if (sql[i] == quote)
                {
                    if (i + 1 < sql.Length && sql[i + 1] == quote)
                    {
                        i += 2;
                        continue;
                    }
                    return i + 1;
                }
                if (sql[i] == '\\' && quote == '\'')
                {
                    i += 2;
                    continue;
                }
                i++;
            }
            return sql.Length;
        }

        private static bool IsWordStart(char c)
        {
            return char.IsLetter(c) || c == '_';
        }

        private static bool IsWordPart(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#';
        }
    }
}
