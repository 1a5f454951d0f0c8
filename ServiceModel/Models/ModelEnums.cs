namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>Which form of each property value a response carries.</summary>
    public enum PropertyType
    {
        /// <summary>The raw value only.</summary>
        Raw = 0,
        /// <summary>The display string only.</summary>
        String = 1,
        /// <summary>Both the raw value and the display string.</summary>
        RawAndConverted = 2,
        Both = RawAndConverted,
        Display = String,
    }

    /// <summary>
    /// The value formats of properties and fields, numbered as the SDK's PropertyOrFieldFormat
    /// (String is String255, Enumerated is EnumValue).
    /// </summary>
    public enum PropertyOrFieldFormat
    {
        String0 = 0,
        String50 = 1,
        String255 = 2,
        String = String255,
        Text = 3,
        Integer = 4,
        LongInteger = 5,
        Boolean = 6,
        Number = 7,
        Currency = 8,
        EnumValue = 9,
        Enumerated = EnumValue,
        DateTime = 10,
        Date = 11,
        Object = 12,
        NoParameter = 13,
    }
}
