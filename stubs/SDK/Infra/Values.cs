// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>
    /// A date and time in the server's local time; it may be clear (no value) or carry a date
    /// without a time.
    /// </summary>
    public class TrimDateTime : IComparable<TrimDateTime>
    {
        static readonly string[] s_formats =
        {
            "yyyy-MM-dd", "yyyy-MM-ddTHH:mm", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss",
            "yyyyMMdd", "yyyyMMddHHmmss",
        };

        DateTime _value;

        /// <summary>A clear value.</summary>
        public TrimDateTime() { IsClear = true; }

        public TrimDateTime(DateTime value)
        {
            _value = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
        }

        /// <summary>A date with its time clear.</summary>
        public TrimDateTime(int year, int month, int day)
        {
            _value = new DateTime(year, month, day);
            IsTimeClear = true;
        }

        /// <summary>
        /// Parses the text; an empty text gives a clear value, text that does not parse gives a
        /// clear value whose Year is -1.
        /// </summary>
        public TrimDateTime(string text)
        {
            IsClear = true;
            if (string.IsNullOrWhiteSpace(text))
                return;
            DateTime parsed;
            text = text.Trim();
            if (DateTime.TryParseExact(text, s_formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
            {
                _value = DateTime.SpecifyKind(parsed, DateTimeKind.Unspecified);
                IsClear = false;
                IsTimeClear = parsed.TimeOfDay == TimeSpan.Zero && text.IndexOf(':') < 0;
            }
            else
            {
                Unparsed = true;
            }
        }

        bool Unparsed { get; }

        public bool IsClear { get; private set; }

        public bool IsTimeClear { get; private set; }

        public int Year => Unparsed ? -1 : IsClear ? 0 : _value.Year;
        public int Month => IsClear ? 0 : _value.Month;
        public int Day => IsClear ? 0 : _value.Day;

        public void Clear()
        {
            IsClear = true;
            IsTimeClear = false;
            _value = default(DateTime);
        }

        /// <summary>The value as server-local time (DateTime.MinValue when clear).</summary>
        public DateTime ToDateTime() => IsClear ? DateTime.MinValue : _value;

        /// <summary>The value taken as this machine's local time, in UTC.</summary>
        public DateTime ToDateTimeUTC() =>
            IsClear ? DateTime.MinValue : DateTime.SpecifyKind(_value, DateTimeKind.Local).ToUniversalTime();

        public string getDisplayString(Database database) => ToString();

        public override string ToString()
        {
            if (IsClear)
                return string.Empty;
            return _value.ToString(IsTimeClear ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public int CompareTo(TrimDateTime other)
        {
            if (other == null || other.IsClear)
                return IsClear ? 0 : 1;
            return IsClear ? -1 : _value.CompareTo(other._value);
        }

        public override bool Equals(object obj)
        {
            var other = obj as TrimDateTime;
            return other != null && CompareTo(other) == 0 && IsTimeClear == other.IsTimeClear;
        }

        public override int GetHashCode() => IsClear ? 0 : _value.GetHashCode();

        public static explicit operator TrimDateTime(DateTime value) => new TrimDateTime(value);

        public static explicit operator DateTime(TrimDateTime value) => value == null ? DateTime.MinValue : value.ToDateTime();
    }

    /// <summary>An amount of money.</summary>
    public struct TrimCurrency
    {
        public TrimCurrency(decimal value) { Value = value; }

        public decimal Value { get; }

        public static explicit operator decimal(TrimCurrency value) => value.Value;
        public static explicit operator TrimCurrency(decimal value) => new TrimCurrency(value);
        public static explicit operator TrimCurrency(double value) => new TrimCurrency((decimal)value);
        public static explicit operator TrimCurrency(long value) => new TrimCurrency(value);

        public override string ToString() => Value.ToString("0.00", CultureInfo.InvariantCulture);
    }

    /// <summary>The stock icons.</summary>
    public enum TrimIcons
    {
        None = 0,
        Generic = 1,
        Record = 2,
        Location = 3,
        Activity = 4,
        Workflow = 5,
        Classification = 6,
        Keyword = 7,
        Request = 8,
        Consignment = 9,
        SavedSearch = 10,
        UserLabel = 11,
        FieldDefinition = 12,
        Origin = 13,
        Document = 14,
    }

    /// <summary>The icon an object is shown with: a stock icon, or the icon of a file type.</summary>
    public class TrimIcon
    {
        public TrimIcon() { }

        public TrimIcon(TrimIcons id, string fileType = null)
        {
            Id = id;
            FileType = fileType;
        }

        /// <summary>The stock icon of a type: the one named after it, else Generic.</summary>
        public static TrimIcon For(BaseObjectTypes trimType)
        {
            TrimIcons id;
            return new TrimIcon(System.Enum.TryParse(trimType.ToString(), out id) ? id : TrimIcons.Generic);
        }

        /// <summary>The stock icon (Document for a file-type icon).</summary>
        public TrimIcons Id { get; set; }

        /// <summary>The file extension, for a file-type icon.</summary>
        public string FileType { get; set; }

        public bool IsFileTypeIcon => !string.IsNullOrEmpty(FileType);

        public bool IsInternalIcon => !IsFileTypeIcon && Id != TrimIcons.None;

        public bool IsValid => IsFileTypeIcon || IsInternalIcon;

        public override string ToString() => IsFileTypeIcon ? FileType : Id.ToString();
    }

    /// <summary>A list of Uris.</summary>
    public class TrimURIList : List<TrimURI>
    {
        public TrimURIList() { }

        public TrimURIList(int capacity) : base(capacity) { }

        public TrimURIList(IEnumerable<TrimURI> uris) : base(uris) { }
    }
}
