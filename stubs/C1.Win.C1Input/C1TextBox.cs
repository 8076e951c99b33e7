// Stand-in for ComponentOne C1Input: C1TextBox, C1NumericEdit and C1DateEdit as typed text boxes
// on TextBox. The text is parsed into DataType when the box is left or Enter is pressed, checked
// against PostValidation and the PostValidating event, then shown in the display format.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    /// <summary>
    /// Text box holding a typed Value.
    /// </summary>
    public class C1TextBox : TextBox, ISupportInitialize
    {
        private object value;
        private Type dataType = typeof(string);
        private bool committing;

        public event EventHandler ValueChanged;
        public event PostValidationEventHandler PostValidating;

        public PostValidation PostValidation { get; } = new PostValidation();
        public ErrorInfo ErrorInfo { get; } = new ErrorInfo();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public FormatTypeEnum FormatType { get; set; }
        public string CustomFormat { get; set; } = "";
        public Control Label { get; set; }
        public Padding ImagePadding { get; set; }
        public bool TrimStart { get; set; }
        public bool NumericInput { get; set; } = true;
        /// <summary>
        /// EditMask, NumericInput, Label and ImagePadding are only stored in this stub; the library
        /// applies EditMask as an input mask on the text.
        /// </summary>
        public string EditMask { get; set; }
        public bool AcceptsEscape { get; set; } = true;

        public Type DataType
        {
            get { return dataType; }
            set
            {
                dataType = value ?? typeof(string);
                if (this.value != null)
                    Value = this.value;
            }
        }

        public object Value
        {
            get { return value; }
            set
            {
                object v = Convert(value);
                bool changed = !Equals(v, this.value);
                this.value = v;
                ShowValue();
                if (changed)
                    OnValueChanged(EventArgs.Empty);
            }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Converts a value to DataType; null and DBNull stay as they are.
        /// </summary>
        private object Convert(object v)
        {
            if (v == null || v is DBNull || dataType == typeof(object) || dataType.IsInstanceOfType(v))
                return v;
            if (v is string)
                return Parse((string)v);
            if (dataType.IsEnum)
                return Enum.ToObject(dataType, v);
            return System.Convert.ChangeType(v, dataType, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Parses text into DataType; empty text gives DBNull for all but strings.
        /// </summary>
        private object Parse(string text)
        {
            if (TrimStart)
                text = text.TrimStart();
            if (dataType == typeof(string) || dataType == typeof(object))
                return text;
            text = text.Trim();
            if (text.Length == 0)
                return DBNull.Value;
            if (dataType.IsPrimitive && dataType != typeof(bool) && dataType != typeof(char) || dataType == typeof(decimal))
            {
                bool percent = text.EndsWith(CultureInfo.CurrentCulture.NumberFormat.PercentSymbol);
                decimal d = decimal.Parse(percent ? text.Substring(0, text.Length - 1) : text, NumberStyles.Any, CultureInfo.CurrentCulture);
                // A quoted '%' of a custom format ("#0.# '%'") is text: the value was shown unscaled.
                return System.Convert.ChangeType(percent && !CustomFormat.Contains("'%'") ? d / 100 : d, dataType, CultureInfo.CurrentCulture);
            }
            return TypeDescriptor.GetConverter(dataType).ConvertFromString(null, CultureInfo.CurrentCulture, text);
        }

        private void ShowValue()
        {
            ShowValue(Focused);
        }

        private void ShowValue(bool editing)
        {
            FormatInfo fi = editing ? EditFormat : DisplayFormat;
            bool inherit = (fi.Inherit & FormatInfoInheritFlags.Format) != 0;
            string text = FormatInfo.Format(value, inherit ? FormatType : fi.FormatType, inherit ? CustomFormat : fi.CustomFormat);
            if (text != Text)
                Text = text;
        }

        /// <summary>
        /// Parses and checks the text; on success the value is taken, otherwise the error is shown.
        /// </summary>
        private bool Commit()
        {
            object v;
            bool ok = true;
            try
            {
                v = Parse(Text);
            }
            catch (Exception)
            {
                v = Text;
                ok = false;
            }
            // This stub runs the interval check, the empty-string check and the PostValidating
            // event whatever Validation is set to, and reads only NoEmptyString from it, whereas
            // the library chooses its checks by Validation, RegularExpression among them.
            if (ok && PostValidation.Intervals.Count > 0 && !(v is DBNull))
            {
                ok = false;
                foreach (ValueInterval interval in PostValidation.Intervals)
                    ok |= interval.Contains(v);
            }
            if (ok && PostValidation.Validation == PostValidationTypeEnum.NoEmptyString && (v is DBNull || v as string == ""))
                ok = false;
            if (ok && PostValidating != null)
            {
                PostValidationEventArgs e = new PostValidationEventArgs(v, ErrorInfo);
                PostValidating(this, e);
                ok = e.Succeeded;
            }
            if (ErrorInfo.ErrorProvider != null)
                ErrorInfo.ErrorProvider.SetError(this, ok ? "" : ErrorInfo.ErrorMessage);
            if (ok)
                Value = v;
            else if (ErrorInfo.ShowErrorMessage)
                MessageBox.Show(this, ErrorInfo.ErrorMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return ok;
        }

        protected override void OnEnter(EventArgs e)
        {
            ShowValue(true);
            base.OnEnter(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            if (!committing)
            {
                committing = true;
                if (!Commit())
                {
                    if (ErrorInfo.CanLoseFocus)
                        ShowValue();
                    else
                        e.Cancel = true;
                }
                committing = false;
            }
            base.OnValidating(e);
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            ShowValue(false);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && !Multiline)
                Commit();
            else if (e.KeyCode == Keys.Escape && AcceptsEscape)
                ShowValue();
            base.OnKeyDown(e);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            ShowValue();
        }
    }

    /// <summary>
    /// Typed box with up/down stepping (arrow keys and mouse wheel) when VisibleButtons shows them.
    /// </summary>
    public abstract class C1DropDownControl : C1TextBox
    {
        /// <summary>
        /// No buttons are drawn in this stub, unlike the library, which shows the buttons
        /// VisibleButtons names; here the Up and Down flags only allow arrow-key and mouse-wheel
        /// stepping, and Default, DropDown and Clear enable none of it.
        /// </summary>
        public DropDownControlButtonFlags VisibleButtons { get; set; } = DropDownControlButtonFlags.Default;

        /// <summary>
        /// Returns the value one step up (+1) or down (-1) from the current one.
        /// </summary>
        protected abstract object Step(int direction);

        private void Spin(int direction)
        {
            if ((VisibleButtons & (direction > 0 ? DropDownControlButtonFlags.Up : DropDownControlButtonFlags.Down)) != 0 && !ReadOnly && Value != null && !(Value is DBNull))
                Value = Step(direction);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                Spin(e.KeyCode == Keys.Up ? 1 : -1);
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            Spin(Math.Sign(e.Delta));
            base.OnMouseWheel(e);
        }
    }

    public class C1NumericEdit : C1DropDownControl
    {
        public C1NumericEdit()
        {
            DataType = typeof(decimal);
            Value = 0m;
        }

        public object Increment { get; set; } = 1m;

        protected override object Step(int direction)
        {
            return System.Convert.ToDecimal(Value) + direction * System.Convert.ToDecimal(Increment);
        }
    }

    /// <summary>
    /// C1DateEdit opens no drop-down calendar in this stub, unlike the library's; its date changes
    /// only by typing or by day steps.
    /// </summary>
    public class C1DateEdit : C1DropDownControl
    {
        public C1DateEdit()
        {
            DataType = typeof(DateTime);
            FormatType = FormatTypeEnum.ShortDate;
            Value = DateTime.Today;
        }

        protected override object Step(int direction)
        {
            return ((DateTime)Value).AddDays(direction);
        }
    }
}
