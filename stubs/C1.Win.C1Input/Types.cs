// Stand-in for ComponentOne C1Input: the enums, formats, intervals, error settings and
// event arguments the typed text boxes use.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    [Flags]
    public enum DropDownControlButtonFlags { None = 0, Up = 1, Down = 2, UpDown = 3, DropDown = 4, Clear = 8, Default = 16 }

    public enum FormatTypeEnum { GeneralNumber, Custom, CustomFormat, Numeric, ShortDate, FixedPoint, StandardNumber, Percent, CurrencyFixed, ShortTime, Integer }

    [Flags]
    public enum FormatInfoInheritFlags { None = 0, Format = 1, DecimalPlaces = 2, CalendarType = 4, NullText = 8, EmptyAsNull = 16, ShowGroup = 32, TrimStart = 64, TrimEnd = 128, Negative = 256 }

    /// <summary>
    /// Only NoEmptyString is read in this stub; RegularExpression and the other kinds add no check
    /// here, though the library validates by them.
    /// </summary>
    public enum PostValidationTypeEnum { ValuesAndIntervals, EmptyAsNullChecked, NoEmptyString, PostValidatingEvent, Custom, RegularExpression }

    /// <summary>
    /// How a value is turned into text; with the Format flag in Inherit the owner's format applies.
    /// </summary>
    public class FormatInfo
    {
        /// <summary>
        /// Every flag is set by default, but this stub reads only Format; the library also applies
        /// the others, such as NullText and DecimalPlaces, so here a null value shows as empty text
        /// and decimal places are not set.
        /// </summary>
        public FormatInfoInheritFlags Inherit { get; set; } = (FormatInfoInheritFlags)511;
        public FormatTypeEnum FormatType { get; set; }
        public string CustomFormat { get; set; } = "";

        /// <summary>
        /// Formats a value with the given format kind; a value that cannot take a format is shown with ToString.
        /// </summary>
        public static string Format(object value, FormatTypeEnum type, string custom)
        {
            if (value == null || value is DBNull)
                return "";
            string f;
            switch (type)
            {
                case FormatTypeEnum.FixedPoint: f = "F"; break;
                case FormatTypeEnum.StandardNumber: f = "N"; break;
                case FormatTypeEnum.Percent: f = "P"; break;
                case FormatTypeEnum.CurrencyFixed: f = "C"; break;
                case FormatTypeEnum.Integer: f = "0"; break;
                case FormatTypeEnum.ShortDate: f = "d"; break;
                case FormatTypeEnum.ShortTime: f = "t"; break;
                case FormatTypeEnum.Custom:
                case FormatTypeEnum.CustomFormat: f = custom; break;
                default: f = value is DateTime ? "g" : "G"; break;
            }
            IFormattable fv = value as IFormattable;
            try
            {
                return fv != null && !string.IsNullOrEmpty(f) ? fv.ToString(f, null) : value.ToString();
            }
            catch (FormatException)
            {
                return value.ToString();
            }
        }
    }

    /// <summary>
    /// A range of allowed values; a null bound is open.
    /// </summary>
    public class ValueInterval
    {
        private readonly object max;
        private readonly bool includeMin, includeMax;

        public ValueInterval(object min, object max, bool includeMin, bool includeMax)
        {
            MinValue = min;
            this.max = max;
            this.includeMin = includeMin;
            this.includeMax = includeMax;
        }

        public object MinValue { get; set; }

        internal bool Contains(object value)
        {
            if (value == null || value is DBNull)
                return false;
            Type t = value.GetType();
            if (MinValue != null)
            {
                int c = Comparer.Default.Compare(value, Convert.ChangeType(MinValue, t));
                if (c < 0 || (c == 0 && !includeMin))
                    return false;
            }
            if (max != null)
            {
                int c = Comparer.Default.Compare(value, Convert.ChangeType(max, t));
                if (c > 0 || (c == 0 && !includeMax))
                    return false;
            }
            return true;
        }
    }

    public class ValueIntervalCollection : Collection<ValueInterval>
    {
        public void AddRange(ValueInterval[] intervals)
        {
            foreach (ValueInterval interval in intervals)
                Add(interval);
        }
    }

    public class PostValidation
    {
        public ValueIntervalCollection Intervals { get; } = new ValueIntervalCollection();
        public PostValidationTypeEnum Validation { get; set; }
    }

    public class ErrorInfo
    {
        public bool CanLoseFocus { get; set; }
        public bool ShowErrorMessage { get; set; } = true;
        public string ErrorMessage { get; set; } = "The value is not valid.";
        public ErrorProvider ErrorProvider { get; set; }
    }

    public class PostValidationEventArgs : EventArgs
    {
        public PostValidationEventArgs(object value, ErrorInfo errorInfo)
        {
            Value = value;
            ErrorInfo = errorInfo;
            Succeeded = true;
        }

        public object Value { get; }
        public ErrorInfo ErrorInfo { get; }
        public bool Succeeded { get; set; }
    }

    public delegate void PostValidationEventHandler(object sender, PostValidationEventArgs e);
}
