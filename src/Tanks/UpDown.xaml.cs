/*
 * A numeric spinner holding an int Value. The buttons step it by one within MinValue and MaxValue,
 * the text box accepts typed digits, and setValue sets it from code. Every change goes through
 * changeValue, which raises the bubbling ValueChanged routed event only when the value actually
 * differs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Controls.Primitives;

namespace Tanks
{
    /// <summary>
    /// Interaction logic for UpDown.xaml
    /// </summary>
    public partial class UpDown : UserControl
    {
        /// <summary>
        /// The event arguments are typed as decimal; the int values widen into them.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(UpDown));

        public UpDown()
        {
            InitializeComponent();
        }

        public int MaxValue { get; set; }
        public int MinValue { get; set; }

        private int Value { get; set; }

        public void setValue(int nNewValue)
        {
            changeValue(nNewValue);
            UpdateTextBlock();
        }

        // меняет значение и сообщает об изменении через ValueChanged
        private void changeValue(int nNewValue)
        {
            // This early return stops a loop: UpdateTextBlock sets the text, which fires
            // tbValue_TextChanged, which calls back here with the same value.
            if (nNewValue == Value)
                return;

            int nOldValue = Value;
            Value = nNewValue;
            OnValueChanged(new RoutedPropertyChangedEventArgs<decimal>(nOldValue, nNewValue, ValueChangedEvent));
        }

        public int getValue()
        {
            return Value;
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // The bounds are checked only here and in btnDown_Click; setValue and typed text are
            // not clamped.
            if (Value < MaxValue)
                changeValue(Value + 1);

            UpdateTextBlock();
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            if (Value > MinValue)
                changeValue(Value - 1);

            UpdateTextBlock();
        }

        public event RoutedPropertyChangedEventHandler<decimal> ValueChanged
        {
            add     { AddHandler(ValueChangedEvent, value);     }
            remove  { RemoveHandler(ValueChangedEvent, value);  }
        }

        protected virtual void OnValueChanged(RoutedPropertyChangedEventArgs<decimal> args)
        {
            RaiseEvent(args);
        }

        private void UpdateTextBlock()
        {
            tbValue.Text = Value.ToString();
        }

        private void tbValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Input is rejected whole if it holds any non-digit, so a minus sign cannot be typed.
            // A typed number becomes the Value through tbValue_TextChanged.
            foreach (char c in e.Text)
            {
                // A paste such as "12a" is refused whole, not just its letter.
                if (!Char.IsDigit(c) || c == ' ')
                {
                    e.Handled = true;
                    break;
                }
            }
        }

        private void tbValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            int nTyped;
            // Empty text or a number too large for an int fails to parse, and Value keeps its
            // previous value.
            if (Int32.TryParse(tbValue.Text, out nTyped))
                changeValue(nTyped);
        }
    }
}
