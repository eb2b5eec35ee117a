/*
 * Draws a time ruler whose tick spacing and labels adapt to the frame rate, the visible span and
 * the control width. InitTimeScales derives a whole frame rate from FrameLength and fills two
 * shared tables: the frame steps that divide one second, and frame counts for steps from 1 s to 30
 * min. CalcTickValues then picks the smallest step wider than 80 pixels as the label step and
 * derives the major and minor steps from it. OnRender walks frames from a label-aligned start and
 * draws short ticks, taller labelled ticks and h:m:s.ff text. A change of span, size or frame
 * length reruns both calculations, while a change of start only redraws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Timeline
{
    public class TimelineRulerControl : UserControl
    {
        #region Constants

        /// <summary>
        /// Tick lengths in pixels: labelled ticks reach the big length, and every other tick stops
        /// at the small one.
        /// </summary>
        private const int RULER_BIG_TICK = 8;
        private const int RULER_SMALL_TICK = 4;
        /// <summary>
        /// A candidate step is chosen only when its width in pixels exceeds this value.
        /// </summary>
        private const int RULER_MIN_PIXELS_BETWEEN_TIMES = 80;
        /// <summary>
        /// Above this many pixels per frame, every loop position in OnRender gets a tick.
        /// </summary>
        private const int RULER_COMPRESS_FRAMES_LESS_PIXELS = 5;
        private const int NUM_TIME_SCALES = 12;

        #endregion
        #region Members

        /// <summary>
        /// Frames between labels.
        /// </summary>
        private int _time_ticks;
        /// <summary>
        /// Frames between unlabelled ticks that are drawn at any zoom: half of _time_ticks when
        /// that is even, otherwise equal to it.
        /// </summary>
        private int _major_ticks;
        /// <summary>
        /// Frames between the positions OnRender visits.
        /// </summary>
        private int _minor_ticks;
        /// <summary>
        /// Pixels per frame at the current width and span.
        /// </summary>
        private double _pixels_per_frame;

        /// <summary>
        /// Static, so all ruler instances share both tables and the latest InitTimeScales call
        /// decides their contents; entries are frame counts for the 12 label steps from 1 s to 30
        /// min.
        /// </summary>
        private static int[] _TimeScales = new int[NUM_TIME_SCALES];
        /// <summary>
        /// Divisors of the whole frame rate up to half of it, in ascending order; replaced by a
        /// larger array when it fills.
        /// </summary>
        private static int[] _PossibleFrameValues = new int[10];
        /// <summary>
        /// Index of the last valid entry in _PossibleFrameValues, not a count; -1 means empty.
        /// </summary>
        private int _possibleFrameValuesLength;

        /// <summary>
        /// 1 when the text is on top, so ticks grow upward from a bottom baseline; -1 makes them
        /// grow downward.
        /// </summary>
        private int _orientationMultiplier;

        #endregion
        #region Constructor

        public TimelineRulerControl()
        {
            // Clipping cuts off ticks and labels that the render loop places past either edge.
            ClipToBounds = true;
            Background = null;
            Foreground = null;
            // Both run before the control has a width, so the first tick values are computed for a
            // width of 0.
            InitTimeScales();
            CalcTickValues();

        }

        #endregion
        #region Dependency Properties

        /// <summary>
        /// AffectsRender redraws on a brush change without recomputing any ticks.
        /// </summary>
        public static readonly DependencyProperty RulerBrushProperty =
            DependencyProperty.Register("RulerBrush", typeof(Brush), typeof(TimelineRulerControl), new FrameworkPropertyMetadata(Brushes.Orange, FrameworkPropertyMetadataOptions.AffectsRender));
        public Brush RulerBrush
        {
            get { return (Brush)GetValue(RulerBrushProperty); }
            set { SetValue(RulerBrushProperty, value); }
        }

        public static readonly DependencyProperty RulerFontProperty =
            DependencyProperty.Register("RulerFont", typeof(Typeface), typeof(TimelineRulerControl), new FrameworkPropertyMetadata( new Typeface("Verdana"), FrameworkPropertyMetadataOptions.AffectsRender));
        public Typeface RulerFont
        {
            get { return (Typeface)GetValue(RulerFontProperty); }
            set { SetValue(RulerFontProperty, value); }
        }

        public static readonly DependencyProperty FrameLengthProperty =
            DependencyProperty.Register("FrameLength", typeof(double), typeof(TimelineRulerControl), new PropertyMetadata(0.04, OnFrameLengthChanged));
        public double FrameLength
        {
            get { return (double)GetValue(FrameLengthProperty); }
            set { SetValue(FrameLengthProperty, value); }
        }
        private static void OnFrameLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimelineRulerControl).OnVideoFormatChanged();
        }
        /// <summary>
        /// A new frame rate changes both tables, so they and the tick steps are rebuilt before the
        /// redraw.
        /// </summary>
        private void OnVideoFormatChanged()
        {
            InitTimeScales();
            CalcTickValues();
            InvalidateVisual();
        }

        public static readonly DependencyProperty VisibleStartTimeProperty =
            DependencyProperty.Register("VisibleStartTime", typeof(double), typeof(TimelineRulerControl), new PropertyMetadata(OnStartTimeChanged));
        public double VisibleStartTime
        {
            get { return (double)GetValue(VisibleStartTimeProperty); }
            set { SetValue(VisibleStartTimeProperty, value); }
        }

        public static readonly DependencyProperty VisibleTimespanProperty =
            DependencyProperty.Register("VisibleTimespan", typeof(double), typeof(TimelineRulerControl), new PropertyMetadata(10.0, OnTimeSpanChanged));
        public double VisibleTimespan
        {
            get { return (double)GetValue(VisibleTimespanProperty); }
            set { SetValue(VisibleTimespanProperty, value); }
        }
        private static void OnStartTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimelineRulerControl).OnStartTimeChanged();
        }
        private static void OnTimeSpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimelineRulerControl).OnTimeSpanChanged();
        }

        /// <summary>
        /// Switching sides changes only the drawing, so AffectsRender is enough.
        /// </summary>
        public static readonly DependencyProperty IsTextOnTopProperty = DependencyProperty.Register("IsTextOnTop", typeof(bool), typeof(TimelineRulerControl), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));
        public bool IsTextOnTop
        {
            get { return (bool)GetValue(IsTextOnTopProperty); }
            set { SetValue(IsTextOnTopProperty, value); }
        }
        #endregion
        #region Properties

        /// <summary>
        /// Exact frames per second, e.g. 0.04 gives 25.
        /// </summary>
        private double FramesPerSeconds { get { return 1.0 / (FrameLength); } }
        /// <summary>
        /// Whole frame rate used for the tables and labels, e.g. a frame length of 1/29.97 s gives
        /// 30.
        /// </summary>
        private int FramesPerSecondsRounded { get { return (int)Math.Round(1.0 / (FrameLength)); } }

        #endregion
        #region Override

        /// <summary>
        /// Tick spacing depends only on width and span, so moving the window only needs a redraw.
        /// </summary>
        protected void OnStartTimeChanged()
        {
            InvalidateVisual();
        }

        protected void OnTimeSpanChanged()
        {
            // A new span changes the pixels per frame, so the steps are recomputed.
            Update();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // A new width changes the pixels per frame, so the steps are recomputed.
            Update();
        }

        private void Update()
        {
            InitTimeScales();
            CalcTickValues();
            InvalidateVisual();
        }

        private void InitTimeScales()
        {
            int fpsRounded = FramesPerSecondsRounded;

            // A frame length of 2 s or more, or a negative one, gives a rate of 0 or less, and the
            // previous tables are then kept.
            if(fpsRounded > 0)
            {
                int i = 1;
                // Marks the table empty; the loop refills it from index 0.
                _possibleFrameValuesLength = -1;
                // Tests every i from 1 to fpsRounded / 2 and keeps the exact divisors: 25 fps
                // yields 1 and 5, and 30 fps yields 1, 2, 3, 5, 6, 10 and 15.
                while (i < ((fpsRounded / 2) + 1))
                {
                    // When the last slot is filled, the array grows to twice the last index before
                    // the next store, e.g. 10 slots become 18.
                    if (_possibleFrameValuesLength == _PossibleFrameValues.Length - 1)
                    {  
                        int[] temp = new int[_possibleFrameValuesLength * 2];
                        _PossibleFrameValues.CopyTo(temp, 0);

                        _PossibleFrameValues = temp;
                    }

                    if (fpsRounded % i == 0)
                    {
                        _possibleFrameValuesLength++;
                        _PossibleFrameValues[_possibleFrameValuesLength] = i;
                    }
                    i++;
                }

                //this case occurs when the rounded frame-rate is prime
                if (_possibleFrameValuesLength == 0 && _PossibleFrameValues[_possibleFrameValuesLength] == 1)
                {
                    // For 23 fps the only divisor found is 1, so the table becomes 1, 2, 4, 8 and
                    // 11, where 11 is 23 / 2.
                    _possibleFrameValuesLength = 4;
                    _PossibleFrameValues[1] = 2;
                    _PossibleFrameValues[2] = 4;
                    _PossibleFrameValues[3] = 8;
                    _PossibleFrameValues[4] = (fpsRounded / 2);
                }

                // Each entry is a frame count, e.g. at 25 fps 25, 50, 100 and so on up to 45000
                // for 30 minutes.
                _TimeScales[0] = ((fpsRounded) * 1); // 1 second
                _TimeScales[1] = ((fpsRounded) * 2); // 2 seconds
                _TimeScales[2] = ((fpsRounded) * 4); // 4 seconds
                _TimeScales[3] = ((fpsRounded) * 10); // 10 secs
                _TimeScales[4] = ((fpsRounded) * 20); // 20 secs
                _TimeScales[5] = ((fpsRounded) * 30); // 30 secs
                _TimeScales[6] = ((fpsRounded) * 60 * 1); // 1 minute
                _TimeScales[7] = ((fpsRounded) * 60 * 2); // 2 minutes
                _TimeScales[8] = ((fpsRounded) * 60 * 4); // 4 minutes
                _TimeScales[9] = ((fpsRounded) * 60 * 10); // 10 mins
                _TimeScales[10] = ((fpsRounded) * 60 * 20);	// 20 mins
                _TimeScales[11] = ((fpsRounded) * 60 * 30);	// 30 mins
            }
        }

        // Calculates the next tickmarkvalue by specified min step
        private void CalcTickValues()
        {
            //Calculate the ticks(in pixels) of the next ruler.
            //Because we want a dynamic time-ruler, we look for a time-step wich fits our needs at the
            //current visible-resolution. We iterate from smallest to biggest timesteps. Check the TimeScales Array.
            //E.g. We look on how many pixels 1 frame is wide, and it this is more than MIN_PIXELS_BETWEEN_TIMES, we have our TIMESTEP!

            if (FramesPerSecondsRounded > 0)
            {
                double width = this.ActualWidth;

                // The visible frame count is span times frame rate, e.g. width 800 and a 10 s span
                // at 25 fps give 800 / 250 = 3.2 pixels per frame.
                _pixels_per_frame =
                    width / ((VisibleTimespan) * (1.0 / FrameLength));

                int i;
                bool found = false;

                //check if we have to display real frames
                if (_possibleFrameValuesLength > -1)
                {
                    // Frame steps are tried first, smallest first: at 3.2 px per frame the 25 fps
                    // steps 1 and 5 give 3.2 and 16 pixels, and neither exceeds 80.
                    for (i = 0; i < (_possibleFrameValuesLength + 1); i++)
                    {
                        double distance = _PossibleFrameValues[i] * _pixels_per_frame;
                        if (distance > RULER_MIN_PIXELS_BETWEEN_TIMES)
                        {
                            found = true;
                            _time_ticks = _PossibleFrameValues[i];
                            break;
                        }
                    }
                }

                //no match found to display real frames -> display timecode scale
                if (!found)
                {
                    // Next the time scales are tried: 25 frames give exactly 80, which does not
                    // exceed the limit, so 50 frames (2 s, 160 pixels) is chosen.
                    for (i = 0; i < NUM_TIME_SCALES; i++)
                    {
                        double distance = _TimeScales[i] * _pixels_per_frame;
                        if (distance > RULER_MIN_PIXELS_BETWEEN_TIMES)
                            break;
                    }

                    // When even 30 minutes is no wider than 80 pixels, as at width 0, the loop
                    // ends at 12 and the largest scale is used.
                    if (i >= NUM_TIME_SCALES)
                        _time_ticks = _TimeScales[11];
                    else
                        _time_ticks = _TimeScales[i];
                }

                // E.g. 50 gives 25; an odd step such as 5 gives 2, fails the check below and stays
                // 5.
                _major_ticks = _time_ticks / 2;

                if (_major_ticks * 2 != _time_ticks)
                {
                    _major_ticks = _time_ticks;
                }

                int fpsRounded = FramesPerSecondsRounded;

                // Short major steps get a tick per frame; up to one second the largest frame
                // step is used where it divides the major step (a prime rate's fps/2 does not);
                // otherwise ticks fall only at major steps.
                if (_major_ticks <= fpsRounded / 2)
                {
                    // E.g. a 5-frame label step at 32 px per frame gives a major step of 5, which
                    // is at most 12 at 25 fps, so every frame is visited.
                    _minor_ticks = 1;
                }
                else if (_major_ticks <= fpsRounded)
                {
                    // E.g. a major step of 25 at 25 fps is above 12 but not above 25, and 25 % 5
                    // == 0, so minor positions fall every 5 frames.
                    if (_possibleFrameValuesLength > 0 && _major_ticks % _PossibleFrameValues[_possibleFrameValuesLength] == 0)
                    {
                        _minor_ticks = _PossibleFrameValues[_possibleFrameValuesLength];
                    }
                    else
                    {
                        _minor_ticks = fpsRounded;
                    }
                }
                else
                {
                    _minor_ticks = _major_ticks;
                }
            }
        }

        /// <summary>
        /// Formats a frame count as hh:mm:ss.ff and returns the frame field through frame.
        /// </summary>
        private string TimeFramesToString(Int32 timeframes, bool bNTSC, Int32 fpsRounded, out int frame)
        {
            Int32 h, m, s;
            Double ms;
            Int32 f;
            // With a whole rate the count splits by integer division: 3790 frames at 25 fps give
            // 15 frames and 151 s, so "00:02:31.15". A negative count is formatted from its
            // absolute value with a leading minus.
            if (!bNTSC)
            {
                string signString = string.Empty;
                if (timeframes < 0)
                {
                    signString = "-";
                    timeframes *= -1;
                }
                Int32 f0;

                f0 = timeframes % fpsRounded;
                timeframes = timeframes / fpsRounded;

                s = timeframes % 60;
                timeframes = timeframes / 60;

                m = timeframes % 60;
                h = timeframes / 60;
                frame = f0;
                return string.Format(signString + "{0:D2}:{1:D2}:{2:D2}.{3:D2}", h, m, s, f0);
            }
            else
            {
                // With a fractional rate the count is turned into seconds through FrameLength.
                // Hours, minutes and whole seconds are then removed, and the leftover divided by
                // FrameLength gives the frame field; no sign is added on this path.
                ms = timeframes * (FrameLength);

                h = (Int32)(ms / 3600.0);
                ms = ms - h * 3600.0;
                m = (Int32)(ms / 60.0);
                ms = ms - m * 60.0;

                s = (Int32)ms;
                ms = ms - s;
                f = (Int32)(ms / (FrameLength));
                frame = f;
                return string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D2}", h, m, s, f);
            }
        }

        /// <summary>
        /// Called when render needed
        /// </summary>
        /// <param name="dc">DrawingContext instance</param>
        protected override void OnRender(DrawingContext dc)
        {
            // Filling the whole area with a transparent brush makes it hit-testable even though
            // Background is null.
            dc.DrawRectangle(Brushes.Transparent, null, new System.Windows.Rect(0, 0, ActualWidth, ActualHeight));

            // A zero step means CalcTickValues has not yet run with a positive rate, and the loop
            // below would never advance.
            if (_minor_ticks == 0 || _major_ticks == 0)
                return;

            // Writing the property here raises OnStartTimeChanged, which requests another render.
            if(VisibleStartTime < 0.0)
            {
                VisibleStartTime = 0.0;
            }

            double framesPerSecond = FramesPerSeconds;
            int framesPerSecondsRounded = FramesPerSecondsRounded;

            if (framesPerSecondsRounded > 0)
            {
                Pen pen = new Pen(RulerBrush, 0.5);

                int start_frame = ((int)(VisibleStartTime * framesPerSecond));
                // Rounds down to a label step so the first label sits at or left of the window
                // start, e.g. 3.3 s at 25 fps is frame 82, which gives 50 with 50-frame labels.
                int scale_start = ((start_frame / _time_ticks) * _time_ticks);

                // The baseline sits two pixels inside the edge opposite the text.
                int displayY = IsTextOnTop ? (int)ActualHeight - 2 : 2;
                _orientationMultiplier = IsTextOnTop ? 1 : -1;
                Int32 frame_display_offset = 0;
                double xTextHalfHit = -3000; // in order to avoid a text box being displayed before x=0
                double time_span = VisibleTimespan;

                if (double.IsInfinity(time_span)) // if infinity, set to 0
                    time_span = 0.0;
                double start_time = VisibleStartTime;

                var typeface = RulerFont;
                var textForeground = RulerBrush;

                // True when the frame rate is fractional, e.g. 29.97 against 30.
                bool bNTSC = framesPerSecondsRounded != framesPerSecond;
                // Set only for an odd whole rate whose label step is exactly one second: 25 fps
                // with 25-frame labels gives extra positions at 12.5, 37.5 and so on, while 0
                // turns them off.
                double pixelSteps = framesPerSecond == _time_ticks && _time_ticks % 2 != 0 ? _time_ticks / 2.0 : 0.0;
                double nextPixelDraw = pixelSteps;
                int lastPixelsSteps = -1;

                // Runs one label step past the visible frames, because scale_start can lie up to a
                // full step left of the window.
                for (int i = 0; i <= time_span * framesPerSecond + _time_ticks; i += _minor_ticks)
                {
                    // Frame offset from the window start times pixels per frame; the 0.5 shift and
                    // the guideline set snap one-pixel lines to device pixels.
                    double displayX = (scale_start + i - start_time * framesPerSecond) * _pixels_per_frame;
                    double _hit1 = displayX + 0.5;
                    bool bAlreadyDrawnByPixels = false;

                    // Zoomed in beyond 5 px per frame, every visited position gets a short tick.
                    if (_pixels_per_frame > RULER_COMPRESS_FRAMES_LESS_PIXELS)
                    {
                        dc.PushGuidelineSet(new GuidelineSet(new double[]{_hit1},
							new double[]{displayY, displayY - _orientationMultiplier * RULER_SMALL_TICK}));
                        dc.DrawLine(pen, new Point(_hit1, displayY), new Point(_hit1, displayY - _orientationMultiplier * RULER_SMALL_TICK));
                        dc.Pop();

                        bAlreadyDrawnByPixels = true;
                    }
                    else if (nextPixelDraw > 0.0)
                    {
                        // Draws the pending half step once the loop has passed it: with 5-frame
                        // positions, 12.5 lies between 10 and 15 and is drawn at i = 15, and then
                        // 37.5 becomes pending.
                        if (nextPixelDraw > lastPixelsSteps && nextPixelDraw < i)
                        {
                            double preDisplayX = (scale_start + nextPixelDraw - start_time * framesPerSecond) * _pixels_per_frame;
                            double _hit2 = preDisplayX + 0.5;

                            dc.PushGuidelineSet(new GuidelineSet(new double[] {_hit2}, new double[] {displayY, displayY - _orientationMultiplier * RULER_SMALL_TICK}));
                            dc.DrawLine(pen, new Point(_hit2, displayY), new Point(_hit2, displayY - _orientationMultiplier * RULER_SMALL_TICK));
                            dc.Pop();

                            nextPixelDraw += pixelSteps;
                        }
                        else if(nextPixelDraw == i)
                        {
                            nextPixelDraw += pixelSteps;
                        }
                    }

                    // Labels fall on multiples of the label step, counted from scale_start.
                    bool isTimecode = (i % _time_ticks) == 0;

                    if(isTimecode)
                    {
                        int frame;
                        int ignoredFrame;
                        // frame_display_offset advances by one label step per label, so this is
                        // the frame count at this label.
                        string text_string = TimeFramesToString(scale_start + frame_display_offset, bNTSC, framesPerSecondsRounded, out frame);
                        
                        // HACK: In case of NTSC timebase 30 is displayed instead of 00
                        if (bNTSC && frame != 0 && _pixels_per_frame < 1.0)
                        {
                            // The text is rebuilt for the count minus its frame field, and frame
                            // moves the label x left by that many frames, so both land on the
                            // whole second.
                            text_string = TimeFramesToString(scale_start + frame_display_offset - frame, bNTSC, framesPerSecondsRounded, out ignoredFrame);
                        }
                        else
                        {
                            // Otherwise the label position gets no shift.
                            frame = 0;
                        }

                        double textHalfHit = ((scale_start + i - frame - start_time * framesPerSecond) * _pixels_per_frame);
                        double _texthit = textHalfHit + 0.5;

                        double _hit = ((scale_start + i - frame - start_time * framesPerSecond) * _pixels_per_frame);
                        _hit1 = _hit + 0.5;

                        frame_display_offset += _time_ticks;
                        FormattedText formattedText = new FormattedText(text_string, CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, typeface, 8, textForeground);
                        double textWidth = formattedText.Width;
                        // A label is drawn only when the previous drawn label's center plus this
                        // label's width lies left of this center, so crowded labels are dropped
                        // but their ticks remain.
                        if (xTextHalfHit + textWidth < _texthit)
                        {
                            // Centered on the tick at the top or bottom edge, at size 8 with en-us
                            // culture.
                            dc.DrawText(formattedText, new Point(_hit1 - textWidth / 2, IsTextOnTop ? 0.0 : this.ActualHeight - formattedText.Height));
                            xTextHalfHit = _texthit;

                            if(!bAlreadyDrawnByPixels)
                            {
                                dc.PushGuidelineSet(new GuidelineSet(new double[] {_hit1}, new double[] {displayY, displayY - _orientationMultiplier * RULER_SMALL_TICK}));
                                dc.DrawLine(pen, new Point(_hit1, displayY), new Point(_hit1, displayY - _orientationMultiplier * RULER_SMALL_TICK));
                                dc.Pop();
                            }

                            // Extends the tick from the small to the big length, so labelled ticks
                            // stand taller.
                            dc.PushGuidelineSet(new GuidelineSet(new double[] { _hit1 }, new double[] {displayY - _orientationMultiplier * RULER_SMALL_TICK, displayY - _orientationMultiplier * RULER_BIG_TICK}));
                            dc.DrawLine(pen, new Point(_hit1, displayY - _orientationMultiplier * RULER_SMALL_TICK), new Point(_hit1, displayY - _orientationMultiplier * RULER_BIG_TICK));
                            dc.Pop();
                        }
                        else
                        {
                            if (!bAlreadyDrawnByPixels)
                            {
                                dc.PushGuidelineSet(new GuidelineSet( new double[] {_hit1}, new double[] {displayY, displayY - _orientationMultiplier * RULER_SMALL_TICK}));
                                dc.DrawLine(pen, new Point(_hit1, displayY), new Point(_hit1, displayY - _orientationMultiplier * RULER_SMALL_TICK));
                                dc.Pop();
                            }
                        }
                    }
                    else if (i % _major_ticks == 0)
                    {
                        // Unlabelled major steps get only a short tick, and only when the dense
                        // pass above has not drawn one.
                        if (!bAlreadyDrawnByPixels)
                        {
                            dc.PushGuidelineSet(new GuidelineSet(new double[] { _hit1 }, new double[] {displayY, displayY - _orientationMultiplier * RULER_SMALL_TICK}));
                            dc.DrawLine(pen, new Point(_hit1, displayY), new Point(_hit1, displayY - _orientationMultiplier * RULER_SMALL_TICK));
                            dc.Pop();
                        }
                    }

                    // Feeds the half-step check, which draws only steps lying after the previous
                    // visited position.
                    lastPixelsSteps = i;
                }
            }
        }

        #endregion
    }
}
