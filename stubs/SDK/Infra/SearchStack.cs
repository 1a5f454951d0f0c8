// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>An item of a search stack: a clause or an operator, in postfix order.</summary>
    public abstract class TrimSearchStackItem
    {
        public abstract bool IsOperator { get; }
        public bool IsSearchClause => !IsOperator;
    }

    /// <summary>And, Or or Not over the items before it.</summary>
    public class TrimSearchOperator : TrimSearchStackItem
    {
        public TrimSearchOperator(TrimSearchOperatorType operatorType)
        {
            OperatorType = operatorType;
        }

        public TrimSearchOperatorType OperatorType { get; }
        public override bool IsOperator => true;
        public override string ToString() => OperatorType.ToString().ToLowerInvariant();
    }

    /// <summary>One search clause with its criteria.</summary>
    public class TrimSearchClause : TrimSearchStackItem
    {
        readonly Database _database;
        readonly BaseObjectTypes _trimType;
        internal readonly ClauseInfo Info;
        long[] _uris;

        public TrimSearchClause(Database database, BaseObjectTypes trimType, SearchClauseIds clauseId)
            : this(database, trimType, ClauseInfo.For(clauseId)) { }

        public TrimSearchClause(Database database, BaseObjectTypes trimType, FieldDefinition field)
            : this(database, trimType, ClauseInfo.ForField(field ?? throw new TrimException("A field definition is required for a field search clause."))) { }

        internal TrimSearchClause(Database database, BaseObjectTypes trimType, ClauseInfo info)
        {
            _database = database;
            _trimType = trimType;
            Info = info;
            CriteriaString = string.Empty;
        }

        public override bool IsOperator => false;
        public SearchClauseIds ClauseId => Info.Id;
        public string Name => Info.Name;
        public string Caption => Info.Caption;
        public bool IsFieldSearch => Info.Field != null;
        public FieldDefinition Field => Info.Field;
        public BaseObjectTypes SearchType => _trimType;

        /// <summary>The type of object the criteria name, or NotSet when the criteria are not objects.</summary>
        public BaseObjectTypes SubQueryObjectType =>
            Info.Format == PropertyFormats.TrimObject && Info.ObjectParameter != BaseObjectTypes.Unknown ? Info.ObjectParameter : BaseObjectTypes.NotSet;

        public string CriteriaString { get; private set; }
        public ComparisonType ComparisonOperator { get; private set; }
        public bool IsNegated { get; set; }

        /// <summary>The criteria as a user reads them, e.g. "&gt;= 2020-01-01".</summary>
        public string ParameterCaption => (ComparisonOperator == ComparisonType.NoComparison ? "" : SearchParser.OperatorText(ComparisonOperator) + " ") + CriteriaString;
        public string ShortParameterCaption => CriteriaString;

        /// <summary>Sets the criteria; a leading comparison (&lt;, &lt;=, =, &gt;=, &gt;, &lt;&gt;) is taken from the text when none is given.</summary>
        public void SetCriteriaFromString(string criteria)
        {
            var op = ComparisonType.NoComparison;
            criteria = SearchParser.TakeOperator(criteria ?? string.Empty, ref op);
            SetCriteriaFromString(criteria, op);
        }

        public void SetCriteriaFromString(string criteria, ComparisonType comparison)
        {
            _uris = null;
            CriteriaString = (criteria ?? string.Empty).Trim();
            ComparisonOperator = comparison;
            if (Info.Kind == ClauseKind.Uri)
                _uris = SearchParser.ParseUris(CriteriaString);
        }

        public void SetCriteriaFromDateComparison(ComparisonType comparison, TrimDateTime date) =>
            SetCriteriaFromString(date == null ? string.Empty : date.ToString(), comparison);

        /// <summary>Takes the service model's ComparisonType as the SDK's (same names and numbers).</summary>
        public void SetCriteriaFromDateComparison(System.Enum comparison, TrimDateTime date) =>
            SetCriteriaFromDateComparison(EnumBridge.To<ComparisonType>(comparison), date);

        public void SetCriteriaFromString(string criteria, System.Enum comparison) =>
            SetCriteriaFromString(criteria, EnumBridge.To<ComparisonType>(comparison));

        public void SetCriteriaFromObject(TrimMainObject trimObject) => SetCriteriaFromUriArray(new[] { trimObject.Uri.Value });

        public void SetCriteriaFromSingleUri(long uri) => SetCriteriaFromUriArray(new[] { uri });

        public void SetCriteriaFromUriArray(TrimURI[] uris) => SetCriteriaFromUriArray(uris.Select(u => u.Value).ToArray());

        public void SetCriteriaFromUriArray(long[] uris)
        {
            CriteriaString = string.Join(",", uris.Select(u => u.ToString(CultureInfo.InvariantCulture)));
            ComparisonOperator = ComparisonType.NoComparison;
            _uris = uris.ToArray();
        }

        /// <summary>The Uris the criteria name, for Uri, object and saved-search clauses (worked out once).</summary>
        internal HashSet<long> CriteriaUris()
        {
            if (_uris != null && Info.Kind != ClauseKind.SavedSearch)
                return new HashSet<long>(_uris);
            var criteria = CriteriaString;
            var uris = SearchParser.ParseUris(criteria);
            if (uris != null && Info.Kind != ClauseKind.SavedSearch)
                return new HashSet<long>(uris);
            var type = Info.Kind == ClauseKind.SavedSearch ? BaseObjectTypes.SavedSearch : Info.ObjectParameter;
            HashSet<long> found;
            if (uris != null)
                found = new HashSet<long>(uris);
            else
            {
                var text = criteria.StartsWith("[", StringComparison.Ordinal) && criteria.EndsWith("]", StringComparison.Ordinal)
                    ? criteria.Substring(1, criteria.Length - 2) : criteria;
                var sub = new TrimMainObjectSearch(_database, type);
                var error = sub.SetSearchString(text);
                if (error.Bad)
                    throw error;
                found = new HashSet<long>(sub.Results().Select(o => o.Uri.Value));
            }
            if (Info.Kind != ClauseKind.SavedSearch)
                return found;
            var result = new HashSet<long>();
            foreach (var uri in found)
            {
                var saved = _database.FindTrimObjectByUri(BaseObjectTypes.SavedSearch, uri);
                if (saved == null)
                    continue;
                var search = TrimMainObjectSearch.LoadFrom(saved, _database);
                if (search.TrimType == _trimType)
                    result.UnionWith(search.Results().Select(o => o.Uri.Value));
            }
            return result;
        }

        /// <summary>A predicate for one run of the search; object criteria are looked up once.</summary>
        internal Func<TrimMainObject, bool> Matcher()
        {
            Func<TrimMainObject, bool> match;
            switch (Info.Kind)
            {
                case ClauseKind.All:
                    match = o => true;
                    break;
                case ClauseKind.Uri when ComparisonOperator != ComparisonType.NoComparison && ComparisonOperator != ComparisonType.Equal:
                    match = o => SearchParser.Compare(o.Uri.Value, CriteriaString, ComparisonOperator, PropertyFormats.BigNumber);
                    break;
                case ClauseKind.Uri:
                case ClauseKind.SavedSearch:
                    {
                        var uris = CriteriaUris();
                        match = o => uris.Contains(o.Uri.Value);
                        break;
                    }
                case ClauseKind.Name:
                    match = o => SearchParser.Compare(o.NameString, CriteriaString, ComparisonOperator, PropertyFormats.String)
                        || SearchParser.Compare(o.Name, CriteriaString, ComparisonOperator, PropertyFormats.String);
                    break;
                default:
                    if (Info.Format == PropertyFormats.NoParameter)
                    {
                        match = o => SearchParser.IsSet(Info.ValueOf(o));
                    }
                    else if (Info.Format == PropertyFormats.TrimObject || (Info.Field != null && Info.Field.Format == UserFieldFormats.Object))
                    {
                        var uris = CriteriaUris();
                        match = o =>
                        {
                            var value = Info.ValueOf(o) as TrimMainObject;
                            return value != null && uris.Contains(value.Uri.Value);
                        };
                    }
                    else
                    {
                        match = o => SearchParser.Compare(Info.ValueOf(o), CriteriaString, ComparisonOperator, Info.Format);
                    }
                    break;
            }
            return IsNegated ? (o => !match(o)) : match;
        }

        /// <summary>The clause as search-string text, e.g. "title:abc" or "createdOn:&gt;=2020-01-01".</summary>
        public override string ToString()
        {
            var text = Info.Kind == ClauseKind.All && Info.Id == SearchClauseIds.None ? "" : Info.Name;
            if (Info.Format != PropertyFormats.NoParameter || CriteriaString.Length > 0)
                text += ":" + SearchParser.OperatorText(ComparisonOperator) + SearchParser.Quote(CriteriaString);
            return (IsNegated ? "not " : "") + text;
        }
    }

    /// <summary>The items of a search, in postfix order.</summary>
    public class TrimSearchStack : IEnumerable<TrimSearchStackItem>
    {
        readonly List<TrimSearchStackItem> _items;

        internal TrimSearchStack(Database database, IEnumerable<TrimSearchStackItem> items)
        {
            Database = database;
            _items = items.ToList();
        }

        public Database Database { get; }
        public int Count => _items.Count;
        public TrimSearchStackItem this[int index] => _items[index];

        public IEnumerator<TrimSearchStackItem> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A search string that does not parse; SetSearchString hands it back with Bad set.</summary>
    public class TrimParserException : TrimException
    {
        /// <summary>No error: Good.</summary>
        public TrimParserException() : base(0, string.Empty, TrimErrorLevel.Good) { }

        public TrimParserException(string message) : base(message) { }
    }

    /// <summary>Turns search strings into stack items and compares values with criteria.</summary>
    internal static class SearchParser
    {
        static readonly string[] s_operators = { "<>", "<=", ">=", "=", ">", "<" };

        internal static string OperatorText(ComparisonType op)
        {
            switch (op)
            {
                case ComparisonType.Equal: return "=";
                case ComparisonType.NotEqual: return "<>";
                case ComparisonType.LessThan: return "<";
                case ComparisonType.LessThanOrEqual: return "<=";
                case ComparisonType.GreaterThan: return ">";
                case ComparisonType.GreaterThanOrEqual: return ">=";
                default: return "";
            }
        }

        /// <summary>Takes a leading comparison off the text.</summary>
        internal static string TakeOperator(string text, ref ComparisonType op)
        {
            foreach (var prefix in s_operators)
            {
                if (text.StartsWith(prefix, StringComparison.Ordinal))
                {
                    op = prefix == "<>" ? ComparisonType.NotEqual : prefix == "<=" ? ComparisonType.LessThanOrEqual
                        : prefix == ">=" ? ComparisonType.GreaterThanOrEqual : prefix == "=" ? ComparisonType.Equal
                        : prefix == ">" ? ComparisonType.GreaterThan : ComparisonType.LessThan;
                    return text.Substring(prefix.Length).Trim();
                }
            }
            return text;
        }

        internal static string Quote(string text) =>
            text.Length == 0 || text.StartsWith("[", StringComparison.Ordinal) || !text.Any(c => char.IsWhiteSpace(c) || c == '(' || c == ')' || c == '"')
                ? text : "\"" + text.Replace("\"", "'") + "\"";

        /// <summary>"5", "1,2,3" or "uri:1,2" as Uris; null when the text is not a Uri list.</summary>
        internal static long[] ParseUris(string text)
        {
            text = (text ?? string.Empty).Trim();
            if (text.StartsWith("uri:", StringComparison.OrdinalIgnoreCase))
                text = text.Substring(4);
            if (text.Length == 0)
                return null;
            var parts = text.Split(',');
            var uris = new long[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                if (!long.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out uris[i]))
                    return null;
            return uris;
        }

        internal static bool IsSet(object value)
        {
            if (value == null) return false;
            if (value is bool) return (bool)value;
            if (value is string) return ((string)value).Length > 0;
            if (value is TrimDateTime) return !((TrimDateTime)value).IsClear;
            return true;
        }

        /// <summary>
        /// Compares a value with criteria. Without a comparison, text matches when it holds the
        /// criteria as whole words (* and ? as wildcards), other values when they are equal.
        /// </summary>
        internal static bool Compare(object value, string criteria, ComparisonType op, PropertyFormats format)
        {
            if (value == null)
                return op == ComparisonType.NotEqual && criteria.Length > 0;
            if (value is TrimMainObject)
                value = ((TrimMainObject)value).NameString;
            int? order = null;
            if (value is TrimDateTime)
            {
                var date = (TrimDateTime)value;
                var wanted = new TrimDateTime(criteria);
                if (date.IsClear || wanted.IsClear)
                    return op == ComparisonType.NotEqual ? date.IsClear != wanted.IsClear : date.IsClear && wanted.IsClear && criteria.Length == 0;
                var a = date.ToDateTime();
                var b = wanted.ToDateTime();
                // a criteria date without a time compares whole days
                order = wanted.IsTimeClear ? a.Date.CompareTo(b.Date) : a.CompareTo(b);
            }
            else if (value is bool)
            {
                var wanted = new UserFieldValue(criteria).AsBool();
                order = ((bool)value).CompareTo(wanted);
            }
            else if (value is System.Enum)
            {
                int number;
                var matches = int.TryParse(criteria, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
                    ? Convert.ToInt32(value, CultureInfo.InvariantCulture) == number
                    : string.Equals(value.ToString(), criteria.Replace(" ", ""), StringComparison.OrdinalIgnoreCase)
                      || string.Equals(PropertyCatalog.caption(value.ToString()), criteria, StringComparison.OrdinalIgnoreCase);
                return op == ComparisonType.NotEqual ? !matches : matches;
            }
            else if (!(value is string) && (value is IConvertible || value is TrimCurrency || value is TrimURI))
            {
                decimal a = new UserFieldValue(value).AsDecimal(), b;
                if (!decimal.TryParse(criteria, NumberStyles.Any, CultureInfo.InvariantCulture, out b))
                    return op == ComparisonType.NotEqual;
                order = a.CompareTo(b);
            }
            else
            {
                var text = value.ToString();
                if (op == ComparisonType.NoComparison)
                {
                    // the criteria as whole words; * stands for any characters, ? for one
                    var pattern = @"(?<!\w)" + Regex.Escape(criteria).Replace(@"\*", ".*").Replace(@"\?", ".") + @"(?!\w)";
                    return criteria.Length > 0 && Regex.IsMatch(text, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                }
                order = string.Compare(text, criteria, StringComparison.OrdinalIgnoreCase);
            }
            switch (op)
            {
                case ComparisonType.NotEqual: return order != 0;
                case ComparisonType.LessThan: return order < 0;
                case ComparisonType.LessThanOrEqual: return order <= 0;
                case ComparisonType.GreaterThan: return order > 0;
                case ComparisonType.GreaterThanOrEqual: return order >= 0;
                default: return order == 0;
            }
        }

        enum TokenKind { Open, Close, And, Or, Not, Term }

        class Token
        {
            public TokenKind Kind;
            public string Text;
            public bool Quoted;
            /// <summary>Where the clause name ends (a ':' before any quote or bracket), or -1.</summary>
            public int Colon = -1;
        }

        static List<Token> tokenize(string text)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '(') { tokens.Add(new Token { Kind = TokenKind.Open }); i++; continue; }
                if (c == ')') { tokens.Add(new Token { Kind = TokenKind.Close }); i++; continue; }
                var sb = new StringBuilder();
                bool quoted = false, plain = true;
                int colon = -1;
                while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '(' && text[i] != ')')
                {
                    if (text[i] == '"')
                    {
                        int end = text.IndexOf('"', i + 1);
                        if (end < 0)
                            throw new TrimParserException("Missing closing quote in search: " + text);
                        sb.Append(text, i + 1, end - i - 1);
                        quoted = true;
                        plain = false;
                        i = end + 1;
                    }
                    else if (text[i] == '[')
                    {
                        int depth = 0, start = i;
                        do
                        {
                            if (text[i] == '[') depth++;
                            else if (text[i] == ']') depth--;
                            i++;
                        } while (i < text.Length && depth > 0);
                        if (depth > 0)
                            throw new TrimParserException("Missing closing bracket in search: " + text);
                        sb.Append(text, start, i - start);
                        plain = false;
                    }
                    else
                    {
                        if (text[i] == ':' && colon < 0 && plain)
                            colon = sb.Length;
                        sb.Append(text[i]);
                        i++;
                    }
                }
                var word = sb.ToString();
                var token = new Token { Kind = TokenKind.Term, Text = word, Quoted = quoted && colon < 0, Colon = colon };
                if (!quoted)
                {
                    var lower = word.ToLowerInvariant();
                    if (lower == "and" || lower == "&") token.Kind = TokenKind.And;
                    else if (lower == "or" || lower == "|") token.Kind = TokenKind.Or;
                    else if (lower == "not" || lower == "-") token.Kind = TokenKind.Not;
                }
                tokens.Add(token);
            }
            return tokens;
        }

        /// <summary>
        /// Parses a search string (clauses name:criteria or bare words, joined by and / or / not,
        /// with brackets; words next to each other are and-ed) into postfix stack items.
        /// </summary>
        internal static List<TrimSearchStackItem> Parse(string text, BaseObjectTypes trimType, Database database)
        {
            var tokens = tokenize(text ?? string.Empty);
            var output = new List<TrimSearchStackItem>();
            int pos = 0;
            if (tokens.Count == 0)
                return output;
            parseOr(tokens, ref pos, output, trimType, database);
            if (pos < tokens.Count)
                throw new TrimParserException("Unexpected " + (tokens[pos].Kind == TokenKind.Close ? "')'" : "'" + tokens[pos].Text + "'") + " in search: " + text);
            return output;
        }

        static void parseOr(List<Token> tokens, ref int pos, List<TrimSearchStackItem> output, BaseObjectTypes trimType, Database database)
        {
            parseAnd(tokens, ref pos, output, trimType, database);
            while (pos < tokens.Count && tokens[pos].Kind == TokenKind.Or)
            {
                pos++;
                parseAnd(tokens, ref pos, output, trimType, database);
                output.Add(new TrimSearchOperator(TrimSearchOperatorType.Or));
            }
        }

        static void parseAnd(List<Token> tokens, ref int pos, List<TrimSearchStackItem> output, BaseObjectTypes trimType, Database database)
        {
            parseNot(tokens, ref pos, output, trimType, database);
            while (pos < tokens.Count && (tokens[pos].Kind == TokenKind.And || tokens[pos].Kind == TokenKind.Not
                || tokens[pos].Kind == TokenKind.Term || tokens[pos].Kind == TokenKind.Open))
            {
                if (tokens[pos].Kind == TokenKind.And)
                    pos++;
                parseNot(tokens, ref pos, output, trimType, database);
                output.Add(new TrimSearchOperator(TrimSearchOperatorType.And));
            }
        }

        static void parseNot(List<Token> tokens, ref int pos, List<TrimSearchStackItem> output, BaseObjectTypes trimType, Database database)
        {
            if (pos >= tokens.Count)
                throw new TrimParserException("The search ends where a search clause is expected.");
            var token = tokens[pos];
            switch (token.Kind)
            {
                case TokenKind.Not:
                    pos++;
                    parseNot(tokens, ref pos, output, trimType, database);
                    output.Add(new TrimSearchOperator(TrimSearchOperatorType.Not));
                    return;
                case TokenKind.Open:
                    pos++;
                    parseOr(tokens, ref pos, output, trimType, database);
                    if (pos >= tokens.Count || tokens[pos].Kind != TokenKind.Close)
                        throw new TrimParserException("Missing ')' in search.");
                    pos++;
                    return;
                case TokenKind.Term:
                    pos++;
                    output.Add(clause(token, trimType, database));
                    return;
                default:
                    throw new TrimParserException("A search clause is expected before '" + (token.Text ?? ")") + "'.");
            }
        }

        static TrimSearchClause clause(Token token, BaseObjectTypes trimType, Database database)
        {
            var text = token.Text;
            int colon = token.Colon;
            ClauseInfo info;
            string criteria;
            if (colon > 0 && char.IsLetter(text[0]) && text.Take(colon).All(ch => char.IsLetterOrDigit(ch) || ch == '_'))
            {
                var name = text.Substring(0, colon);
                criteria = text.Substring(colon + 1);
                info = ClauseInfo.Resolve(name, trimType, database);
                if (info == null)
                    throw new TrimParserException("'" + name + "' is not a search method for " + ObjectDef.PluralCaptionOf(trimType) + ".");
            }
            else
            {
                // a bare word matches the object's name
                info = ClauseInfo.For(SearchClauseIds.Name);
                criteria = text;
            }
            // a trailing "+" asks for a recursive search; the stand-in has no hierarchy to descend
            if (criteria.EndsWith("+", StringComparison.Ordinal) && info.Format == PropertyFormats.TrimObject)
                criteria = criteria.Substring(0, criteria.Length - 1);
            var result = new TrimSearchClause(database, trimType, info);
            result.SetCriteriaFromString(criteria);
            return result;
        }

        /// <summary>Search-string text for postfix items.</summary>
        internal static string ToText(IEnumerable<TrimSearchStackItem> items)
        {
            var parts = new Stack<string>();
            foreach (var item in items)
            {
                var op = item as TrimSearchOperator;
                if (op == null)
                {
                    parts.Push(item.ToString());
                }
                else if (op.OperatorType == TrimSearchOperatorType.Not)
                {
                    if (parts.Count > 0)
                        parts.Push("not " + wrap(parts.Pop()));
                }
                else if (parts.Count > 1)
                {
                    var right = parts.Pop();
                    var left = parts.Pop();
                    parts.Push(wrap(left) + " " + op + " " + wrap(right));
                }
            }
            return string.Join(" and ", parts.Reverse());
        }

        static string wrap(string text) => text.IndexOf(' ') >= 0 && !text.StartsWith("not ", StringComparison.Ordinal) ? "(" + text + ")" : text;

        /// <summary>Runs postfix items as a predicate; items left over are and-ed.</summary>
        internal static Func<TrimMainObject, bool> Compile(IEnumerable<TrimSearchStackItem> items)
        {
            var stack = new Stack<Func<TrimMainObject, bool>>();
            foreach (var item in items)
            {
                var op = item as TrimSearchOperator;
                if (op == null)
                {
                    stack.Push(((TrimSearchClause)item).Matcher());
                }
                else if (op.OperatorType == TrimSearchOperatorType.Not)
                {
                    if (stack.Count > 0)
                    {
                        var inner = stack.Pop();
                        stack.Push(o => !inner(o));
                    }
                }
                else if (stack.Count > 1)
                {
                    var right = stack.Pop();
                    var left = stack.Pop();
                    stack.Push(op.OperatorType == TrimSearchOperatorType.And ? (Func<TrimMainObject, bool>)(o => left(o) && right(o)) : (o => left(o) || right(o)));
                }
            }
            var all = stack.ToArray();
            return o => all.All(m => m(o));
        }
    }
}
