/*
 * Edits a time value in seconds through four text boxes for hours, minutes, seconds and
 * milliseconds, each filled from TimeValue by DoubleToTimeStringConverter. Focusing a box selects
 * its text, only digit keys get past the preview handler, and each typed digit replaces the digit
 * at the selection start and moves the selection right. Leaving a box starts a 100 ms timer that a
 * following GotFocus stops again, so moving between boxes does not commit; when the timer ticks,
 * the four boxes are read back into TimeValue, and that write reformats them all.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Timeline
{
    /// <summary>
    /// TimeControl.xaml 的互動邏輯
    /// </summary>
    public partial class TimeControl : UserControl, INotifyPropertyChanged
    {
        private DispatcherTimer _updateValueTimer;

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public TimeControl()
        {
            InitializeComponent();
            // Acts as a single-shot timer: OnUpdateValue stops it on its first tick.
            _updateValueTimer = new DispatcherTimer();
            _updateValueTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            _updateValueTimer.Tick += OnUpdateValue;
        }

        public double TimeValue
        {
            get
            {
                return (double)GetValue(TimeValueProperty);
            }

            set
            {
                SetValue(TimeValueProperty, value);
            }

        }
        public static readonly DependencyProperty TimeValueProperty =
            DependencyProperty.Register("TimeValue", typeof(double), typeof(TimeControl), new UIPropertyMetadata(new PropertyChangedCallback(OnTimeValueChangedCallback)));
        public static void OnTimeValueChangedCallback(DependencyObject d,
          DependencyPropertyChangedEventArgs e)
        {
            TimeControl targetRange = d as TimeControl;
            // Dependency property callbacks run only when the value actually changes, so writing
            // the same total again leaves the text as it is.
            targetRange.UpdateText();
        }
        public void UpdateText()
        {
            DoubleToTimeStringConverter converter = new DoubleToTimeStringConverter();
            hour.Text = converter.Convert(TimeValue, typeof(string), "Hour", System.Globalization.CultureInfo.CurrentUICulture) as string;
            min.Text = converter.Convert(TimeValue, typeof(string), "Min", System.Globalization.CultureInfo.CurrentUICulture) as string;
            sec.Text = converter.Convert(TimeValue, typeof(string), "Sec", System.Globalization.CultureInfo.CurrentUICulture) as string;
            msec.Text = converter.Convert(TimeValue, typeof(string), "MSec", System.Globalization.CultureInfo.CurrentUICulture) as string;

            // A box that still holds focus gives it up after the refresh, which ends any edit in
            // progress; leaving it runs TextBoxLostFocus and restarts the timer.
            if (hour.IsFocused)
                hour.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
            if (min.IsFocused)
                min.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
            if (sec.IsFocused)
                sec.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
            if (msec.IsFocused)
                msec.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
        }

        private void OnUpdateValue(object sender, EventArgs e)
        {
            _updateValueTimer.Stop();
            double hourValue = Convert.ToDouble(hour.Text);
            double minValue = Convert.ToDouble(min.Text);
            double secValue = Convert.ToDouble(sec.Text);
            double msecValue = Convert.ToDouble(msec.Text);
            // Example: "00", "75", "05", "600" give 75 * 60 + 5 + 0.6 = 4505.6, and the refresh
            // then shows "01", "15", "05", "600", so minutes or seconds out of range carry into
            // the next field.
            double totalValue = hourValue * 60.0 * 60.0 + minValue * 60.0 + secValue+ msecValue/1000;

            this.Dispatcher.Invoke(new System.Action(() => { TimeValue = totalValue; }));

        }



        private void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
                return;
            // Moving into another box cancels a commit started when the previous box lost focus.
            _updateValueTimer.Stop();

            e.Handled = true;
            textBox.Select(0, textBox.Text.Length);
        }

        private void TextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
                return;
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
            }
            // Only number-row and keypad digits pass; every other key, Return included, is marked
            // handled here.
            if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || ((e.Key >= Key.D0) && (e.Key <= Key.D9)))
            {
                return;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if ((textBox == null) || (textBox.SelectionLength == 0))
                return;

            int txtLength = textBox.Text.Length;
            int start = textBox.SelectionStart;
            int newValue = Convert.ToInt32(textBox.Text);
            // pow is the place value of the digit at the selection start: in a two-digit box with
            // the selection at 0, pow is 10.
            int pow = Convert.ToInt32(Math.Pow(10, (txtLength - start - 1)));
            int selectValue = (e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9) ?
                (e.Key - Key.NumPad0) : (e.Key - Key.D0);

            // Replaces the digit at pow and keeps the rest: "37" with 5 typed at position 0 gives
            // ((37 / 10) / 10 * 10 + 5) * 10 + 37 % 10 = 57, and 2 typed next at position 1 gives
            // 52.
            newValue = (((newValue / pow) / 10) * 10 + selectValue) * pow + newValue % pow;
            textBox.Text = txtLength == 2 ? string.Format("{0:D2}", newValue) : string.Format("{0:D3}", newValue);

            // After the last digit, focus moves on to the next box; otherwise only the digits
            // after the one just typed stay selected.
            if (start == txtLength - 1)
            {
                textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
            }
            else
            {
                textBox.Select(start + 1, txtLength - start - 1);
            }
            e.Handled = true;

        }

        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            _updateValueTimer.Start();
        }

        private void TextBoxPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
                return;

            // Handling the press keeps the box from placing a caret, so focusing it lets
            // TextBoxGotFocus select the whole text.
            e.Handled = true;
            textBox.Focus();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Any binding on the four boxes then resolves against the control itself.
            hour.DataContext = this;
            min.DataContext = this;
            sec.DataContext = this;
            msec.DataContext = this;
        }
    }
}
