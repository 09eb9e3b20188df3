// Part of the Kingdee SQL Server stand-in: the one T-SQL to MariaDB translation it makes,
// "select top N ..." to "select ... limit N" (also for a select inside parentheses).
using System;
using System.Text;

namespace W.SqlServer
{
    public static class Rewrite
    {
        /// <summary>
        /// Every "select [distinct|all] top N" or "top (N)" outside quotes and comments loses its
        /// top, and " limit N" goes at the end of that select: before the parenthesis that closes
        /// it, before a ';', or at the end of the text. "top N percent" and "with ties" are left
        /// alone.
        /// </summary>
        public static string TopToLimit(string sql)
        {
            int i = 0;
            while (i < sql.Length)
            {
                int next = Skip(sql, i);
                if (next != i)
                {
                    i = next;
                    continue;
                }
                int topStart;
                int topEnd;
                string count;
                if (!IsWord(sql, i, "select") || !MatchTop(sql, i + 6, out topStart, out topEnd, out count))
                {
                    i++;
                    continue;
                }
                int insertAt = EndOfSelect(sql, topEnd);
                var rewritten = new StringBuilder();
                rewritten.Append(sql, 0, topStart);
                rewritten.Append(sql, topEnd, insertAt - topEnd);
                rewritten.Append(" limit ").Append(count);
                rewritten.Append(sql, insertAt, sql.Length - insertAt);
                sql = rewritten.ToString();
                i += 6;
            }
            return sql;
        }

        /// <summary>
        /// After "select" at at: whitespace, optionally distinct/all, "top", the count (digits or
        /// digits in parentheses) and the whitespace after it. topStart is where "top" starts,
        /// topEnd where the select list starts.
        /// </summary>
        private static bool MatchTop(string sql, int at, out int topStart, out int topEnd, out string count)
        {
            topStart = topEnd = 0;
            count = null;
            int i = SkipSpace(sql, at);
            if (i == at)
            {
                return false;
            }
            foreach (string word in new[] { "distinct", "all" })
            {
                if (IsWord(sql, i, word))
                {
                    int after = SkipSpace(sql, i + word.Length);
                    if (after == i + word.Length)
                    {
                        return false;
                    }
                    i = after;
                    break;
                }
            }
            if (!IsWord(sql, i, "top"))
            {
                return false;
            }
            topStart = i;
            i = SkipSpace(sql, i + 3);
            bool parenthesized = i < sql.Length && sql[i] == '(';
            if (parenthesized)
            {
                i = SkipSpace(sql, i + 1);
            }
            int digits = i;
            while (i < sql.Length && char.IsDigit(sql[i]))
            {
                i++;
            }
            if (i == digits)
            {
                return false;
            }
            count = sql.Substring(digits, i - digits);
            if (parenthesized)
            {
                i = SkipSpace(sql, i);
                if (i >= sql.Length || sql[i] != ')')
                {
                    return false;
                }
                i++;
            }
            else if (i < sql.Length && IsIdentifierChar(sql[i]))
            {
                return false;
            }
            topEnd = SkipSpace(sql, i);
            if (IsWord(sql, topEnd, "percent") || IsWord(sql, topEnd, "with"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Where the select whose list starts at start ends: the ')' closing its parenthesis, a ';'
        /// at its own depth, or the end of the text; less the whitespace and comments before that.
        /// </summary>
        private static int EndOfSelect(string sql, int start)
        {
            int depth = 0;
            int i = start;
            int content = start;
            while (i < sql.Length)
            {
                int next = Skip(sql, i);
                if (next != i)
                {
                    if (sql[i] == '\'')
                    {
                        content = next;
                    }
                    i = next;
                    continue;
                }
                char c = sql[i];
                if ((c == ')' || c == ';') && depth == 0)
                {
                    return content;
                }
                if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    depth--;
                }
                if (!char.IsWhiteSpace(c))
                {
                    content = i + 1;
                }
                i++;
            }
            return content;
        }

        /// <summary>
        /// Past a single-quoted string ('' and backslash escapes, as MariaDB reads them), a -- or
        /// a /* */ comment starting at i; i itself when none starts there.
        /// </summary>
        private static int Skip(string sql, int i)
        {
            char c = sql[i];
            char next = i + 1 < sql.Length ? sql[i + 1] : '\0';
            if (c == '\'')
            {
                i++;
                while (i < sql.Length)
                {
                    if (sql[i] == '\\')
                    {
                        i += 2;
                    }
                    else if (sql[i] == '\'')
                    {
                        if (i + 1 < sql.Length && sql[i + 1] == '\'')
                        {
                            i += 2;
                        }
                        else
                        {
                            return i + 1;
                        }
                    }
                    else
                    {
                        i++;
                    }
                }
                return sql.Length;
            }
            if (c == '-' && next == '-')
            {
                int end = sql.IndexOf('\n', i);
                return end < 0 ? sql.Length : end + 1;
            }
            if (c == '/' && next == '*')
            {
                int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                return end < 0 ? sql.Length : end + 2;
            }
            return i;
        }

        private static int SkipSpace(string sql, int i)
        {
            while (i < sql.Length && char.IsWhiteSpace(sql[i]))
            {
                i++;
            }
            return i;
        }

        private static bool IsWord(string sql, int i, string word)
        {
            if (i + word.Length > sql.Length || string.Compare(sql, i, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0)
            {
                return false;
            }
            if (i > 0 && IsIdentifierChar(sql[i - 1]))
            {
                return false;
            }
            return i + word.Length == sql.Length || !IsIdentifierChar(sql[i + word.Length]);
        }

        private static bool IsIdentifierChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';
        }
    }
}
