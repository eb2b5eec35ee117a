/*
 * Provides a numeric text box with increase and decrease buttons, bounded by a minimum and maximum
 * held in three double dependency properties. Keystrokes are filtered before they reach the box,
 * and typed text is clamped as it changes and again when focus leaves. Each button press steps the
 * value by one and starts one shared 100 ms timer that repeats the step in the same direction
 * until release, after a short wait.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace SkinPackage.Controls
{
    /// <summary>
    /// Logika interakcji dla klasy NumericUpDownControl.xaml
    /// </summary>
    public partial class NumericUpDownControl
    {
        /// <summary>
        /// One timer serves both buttons, so _isIncrease (direction) and _timerTickCount (ticks
        /// since the press) must be set before each Start.
        /// </summary>
        private DispatcherTimer _timer;
        private bool _isIncrease;
        private int _timerTickCount;

        /// <summary>
        /// All three default to 0.0, so with no limits set the buttons cannot move the value off 0,
        /// and a minus sign cannot be typed because the minimum is not negative.
        /// </summary>
        public static readonly DependencyProperty NumericUpDownValueProperty = DependencyProperty.Register("NumericUpDownValue", typeof(double), typeof(NumericUpDownControl), new PropertyMetadata(0.0));
        public static readonly DependencyProperty NumericUpDownMaxValueProperty = DependencyProperty.Register("NumericUpDownMaxValue", typeof(double), typeof(NumericUpDownControl), new PropertyMetadata(0.0));
        public static readonly DependencyProperty NumericUpDownMinValueProperty = DependencyProperty.Register("NumericUpDownMinValue", typeof(double), typeof(NumericUpDownControl), new PropertyMetadata(0.0));

        public NumericUpDownControl()
        {
            InitializeComponent();

            _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
            _timer.Tick += OnTimer;
            _isIncrease = false;
        }

        public double NumericUpDownValue
        {
            get { return (double)GetValue(NumericUpDownValueProperty); }
            set { SetValue(NumericUpDownValueProperty, value); }
        }

        public double NumericUpDownMaxValue
        {
            get { return (double)GetValue(NumericUpDownMaxValueProperty); }
            set { SetValue(NumericUpDownMaxValueProperty, value); }
        }

        public double NumericUpDownMinValue
        {
            get { return (double) GetValue(NumericUpDownMinValueProperty); }
            set { SetValue(NumericUpDownMinValueProperty, value); }
        }

        /// <summary>
        /// Pulls typed values back into [min, max]; below min only once the box has lost focus, so
        /// that a value such as 12 over a minimum of 5 can be typed digit by digit. Writing Text
        /// raises TextChanged again, but the clamped value is in range, so the second pass changes
        /// nothing.
        /// </summary>
        private void DuckingLevelSliderValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var actualValue = Convert.ToDouble(DuckingLevelSliderValue.Text);
                if (actualValue > NumericUpDownMaxValue)
                {
                    actualValue = NumericUpDownMaxValue;
                    DuckingLevelSliderValue.Text = (actualValue).ToString();
                    // Puts the caret at the end of the clamped text so further keystrokes append
                    // instead of landing at the start.
                    DuckingLevelSliderValue.SelectionStart = DuckingLevelSliderValue.Text.Length;
                }
                else if (actualValue < NumericUpDownMinValue && !DuckingLevelSliderValue.IsFocused)
                {
                    actualValue = NumericUpDownMinValue;
                    DuckingLevelSliderValue.Text = (actualValue).ToString();
                    DuckingLevelSliderValue.SelectionStart = DuckingLevelSliderValue.Text.Length;
                }
            }
            catch (Exception)
            {
               
            }
        }

        private void DuckingLevelSliderValue_LostFocus(object sender, RoutedEventArgs e)
        {
            // The handler never reads its event arguments, so null is passed; now that the box has
            // no focus, a value below the minimum is raised to it.
            DuckingLevelSliderValue_TextChanged(sender, null);
        }

        private void SliderValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (String.IsNullOrEmpty(e.Text))
            {
                e.Handled = true;
                return;
            }
            
            //check all signs in text if is acceptable
            if (!(e.OriginalSource is TextBox)) return;
            // Every character is judged against this single caret position taken before the input,
            // so a minus sign passes only when the caret sits at 0.
            var textBoxCaretIndex = (e.OriginalSource as TextBox).SelectionStart;
         
            for (int i = 0, e2 = e.Text.Length; i < e2; i++)
            {
                char c = e.Text[i];

                // A non-digit blocks the whole input unless the minimum is negative, the caret is
                // at 0 and the character is '-'. With a minimum of -10, '-' at position 0 passes
                // but at position 2 is rejected; a decimal point is always rejected.
                if (!Char.IsDigit(c) &&
                    (NumericUpDownMinValue >= 0 || (NumericUpDownMinValue < 0 && (textBoxCaretIndex > 0 || (textBoxCaretIndex == 0 && !(c == '-'))))))
                {

                    e.Handled = true;
                    break;
                }
            }
        }

        private void DuckingLevelIncreaseButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {     
            // Only a press whose Source is the button itself takes a step and starts repeating.
            if (e.Source != sender) return;
            IncreaseValue();
            _isIncrease = true;
            _timerTickCount = 0;
            _timer.Start();
        }

        private  void DuckingLevelDecreaseButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {     
            if (e.Source != sender) return;
            DecreaseValue();
            _isIncrease = false;
            _timerTickCount = 0;
            _timer.Start();
        }

        private void DuckingLevelButtonPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.Source != sender) return;
            _timerTickCount = 0;
            // Stopping the timer ends auto-repeat.
            _timer.Stop();
        }

        private void OnTimer(object sender, EventArgs e)
        {
            _timerTickCount++;

            // Ticks 1 to 3 are only counted, so the first repeated step comes on tick 4, about 400
            // ms after the press, then one every 100 ms.
            if (_timerTickCount < 4)
            {
                return;
            }

            if (_isIncrease)
            {
                IncreaseValue();
            }
            else
            {
                DecreaseValue();
            }
        }

        private  void IncreaseValue()
        {
            // The step is taken only if all of it fits: with a value of 9.5 and a maximum of 10,
            // 10.5 is over, so the value stays 9.5 rather than becoming 10.
            if (NumericUpDownValue + 1 <= NumericUpDownMaxValue)
            {
                NumericUpDownValue = NumericUpDownValue + 1;
            }
        }

        private  void DecreaseValue()
        {
            // The value drops by one only when the result is still at or above the minimum.
            if (NumericUpDownValue - 1 >= NumericUpDownMinValue)
            {
                NumericUpDownValue = NumericUpDownValue - 1;
            }
        }


    }
}
