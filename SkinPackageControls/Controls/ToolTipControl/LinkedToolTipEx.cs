/*
 * Replaces WPF's standard tooltip with one shared LinkedToolTip popup for elements that carry the
 * attached text values. Setting any text value binds InternalToolTip to the element's ToolTip and
 * plants a placeholder string, so WPF raises ToolTipOpening. The class-wide handler for that event
 * suppresses the standard tooltip, copies the values into a ToolTipDataContext and starts
 * DurationShowTimer. One static state machine serves every element: the timer's first tick, after
 * OpenToolTipDelay, opens the popup, and it is then rearmed with ToolTipDuration to close it.
 * Meanwhile MouseOverTimer polls and closes the popup once the pointer leaves both element and
 * popup.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using SkinPackage.Controls.ToolTipControl.Util;
using UIElement = System.Windows.UIElement;

namespace SkinPackage.Controls.ToolTipControl
{
    [Localizability(LocalizationCategory.None,
        Readability = Readability.Readable, Modifiability = Modifiability.Modifiable)]
    public class LinkedToolTipEx
    {
        #region State pattern implementation
        enum ToolTipState
        {
            BeforeOpen,
            Opened
        }

        /// <summary>
        /// Holds the values of the element whose popup is pending or open; one instance is shared
        /// by all elements. Both timer ticks read it without a null check, so the timers must only
        /// start after InitDataContext has assigned it.
        /// </summary>
        static ToolTipDataContext _toolTipDataContext;
        #endregion

        #region Fields

        /// <summary>
        /// Changed only through SetExtendedTooltipIsEnabled; while false, OnToolTipOpening only
        /// hides placeholder tooltips and opens nothing.
        /// </summary>
        static bool _extendedTooltipIsEnabled = true;

        /// <summary>
        /// BeforeOpen means the next DurationShowTimer tick opens the popup; Opened means the next
        /// tick closes it.
        /// </summary>
        static ToolTipState _toolTipState = ToolTipState.BeforeOpen;
        /// <summary>
        /// A single timer serves two intervals: OpenToolTipDelay while BeforeOpen and
        /// ToolTipDuration while Opened. OpenToolTip and CloseToolTip swap the interval when they
        /// change the state.
        /// </summary>
        static readonly DispatcherTimer DurationShowTimer;
        /// <summary>
        /// Polls the pointer position every 20 ms, and only while the popup is open.
        /// </summary>
        static readonly DispatcherTimer MouseOverTimer;
        /// <summary>
        /// Assigned as the element's ToolTip so that WPF treats the element as having a tooltip and
        /// raises ToolTipOpening. The checks below compare against it to keep this text from
        /// appearing.
        /// </summary>
        const string DUMMY_TOOLTIP_NAME = "DummyToolTip";
        #endregion

        #region Attached properties, int the sourse of which is tootlip text

        /// <summary>
        /// Caption and the five text properties after it are object-typed but read back with "as
        /// string", so a non-string value counts as null both in the data context and in the
        /// completeness check. Any assignment runs CommonValueChangedCallback, which hooks the
        /// element.
        /// </summary>
        [Localizability(LocalizationCategory.Text,
            Readability = Readability.Readable, Modifiability = Modifiability.Modifiable)]
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.RegisterAttached("Caption", typeof(object), typeof(LinkedToolTipEx),
                new PropertyMetadata(null, CommonValueChangedCallback));

        [Localizability(LocalizationCategory.Text,
            Readability = Readability.Readable, Modifiability = Modifiability.Modifiable)]
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.RegisterAttached("Content", typeof(object), typeof(LinkedToolTipEx),
                new PropertyMetadata(null, CommonValueChangedCallback));

        [Localizability(LocalizationCategory.Text,
            Readability = Readability.Readable, Modifiability = Modifiability.Modifiable)]
        public static readonly DependencyProperty MediaCaptionProperty =
            DependencyProperty.RegisterAttached("MediaCaption", typeof(object), typeof(LinkedToolTipEx),
                new PropertyMetadata(null, CommonValueChangedCallback));

        [Localizability(LocalizationCategory.Text,
            Readability = Readability.Readable, Modifiability = Modifiability.Modifiable)]
        public static readonly DependencyProperty MediaLinkProperty =
            DependencyProperty.RegisterAttached("MediaLink", typeof(object), typeof(LinkedToolTipEx),
                new PropertyMetadata(null, CommonValueChangedCallback));

        [Localizability(LocalizationCategory.Text,
            Readability = Readability.Readable, Modifiability = Modifiability.Modifiable)]
        public static readonly DependencyProperty MoreInfoCaptionProperty =
            DependencyProperty.RegisterAttached("MoreInfoCaption", typeof(object), typeof(LinkedToolTipEx),
                new PropertyMetadata(null, CommonValueChangedCallback));

        [Localizability(LocalizationCategory.Text,
            Readability = Readability.Readable, Modifiability = Modifiability.Modifiable)]
        public static readonly DependencyProperty MoreInfoLinkProperty =
            DependencyProperty.RegisterAttached("MoreInfoLink", typeof(object), typeof(LinkedToolTipEx),
                new PropertyMetadata(null, CommonValueChangedCallback));

        /// <summary>
        /// Has no change callback, so setting only Placement does not hook an element; the default
        /// is Right.
        /// </summary>
        public static readonly DependencyProperty PlacementProperty =
            DependencyProperty.RegisterAttached("Placement", typeof(LinkedToolTipPlacement), typeof(LinkedToolTipEx),
                new PropertyMetadata(LinkedToolTipPlacement.Right));
        #endregion

        /// <summary>
        /// Bound one-way to the element's own ToolTip by AttachLinkedTooltipLogic; its callback
        /// sees when ToolTip becomes null and puts the placeholder back.
        /// </summary>
        public static readonly DependencyProperty InternalToolTipProperty =
            DependencyProperty.RegisterAttached("InternalToolTip", typeof(object), typeof(LinkedToolTipEx),
                new PropertyMetadata(null, InternalToolTipChanged));


        /// <summary>
        /// Called from the close handler only when the close was user-invoked, which is the data
        /// context's CloseCommand path.
        /// </summary>
        public static Action DontAskAgainHandler { get; set; }

        /// <summary>
        /// Because the class handlers are registered for UIElement, every tooltip opening and
        /// closing in the application passes through this class, not only the hooked elements.
        /// </summary>
        static LinkedToolTipEx()
        {
            MouseOverTimer = new DispatcherTimer {Interval = TimeSpan.FromMilliseconds(20)};
            MouseOverTimer.Tick += MouseOverTimerTick;

            DurationShowTimer = new DispatcherTimer {Interval = TimeSpan.FromMilliseconds(CustomToolTipExtension.OpenToolTipDelay)};
            DurationShowTimer.Tick += DurationShowTimerTick;

            EventManager.RegisterClassHandler(typeof(UIElement), ToolTipService.ToolTipOpeningEvent,
                new RoutedEventHandler(OnToolTipOpening));
            EventManager.RegisterClassHandler(typeof(UIElement), ToolTipService.ToolTipClosingEvent,
                new RoutedEventHandler(OnToolTipClosing));
        }

        /// <summary>
        /// Stopping first makes each Start yield exactly one tick. In BeforeOpen, the popup opens
        /// only if the pointer is still inside the owner; if it has left, nothing opens and the
        /// state stays BeforeOpen until the next ToolTipOpening.
        /// </summary>
        static void DurationShowTimerTick(object sender, EventArgs e)
        {
            DurationShowTimer.Stop();

            if (_toolTipState == ToolTipState.BeforeOpen)
            {
                var owningElement = _toolTipDataContext.Element as FrameworkElement;
                // When the stored element is a UIElement but not a FrameworkElement, the position
                // check is skipped and the popup opens anyway.
                if (owningElement != null && !IsInsideArea(owningElement)) return;

                OpenToolTip();
            }
            else if (_toolTipState == ToolTipState.Opened)
            {
                CloseToolTip();
            }
        }

        /// <summary>
        /// Keeps the popup open while the pointer is over the popup content or over the owner. When
        /// the popup has no FrameworkElement child, or neither area contains the pointer, it
        /// closes.
        /// </summary>
        static void MouseOverTimerTick(object sender, EventArgs e)
        {
            var owningElement = _toolTipDataContext.Element as FrameworkElement;
            var toolTipChild = LinkedToolTip.Instance.Child as FrameworkElement;

            if (toolTipChild != null && IsInsideArea(toolTipChild))
            {
                return;
            }

            if ((toolTipChild != null && owningElement != null) &&
                (IsInsideArea(owningElement) || IsInsideArea(toolTipChild)))
            {
                return;
            }

            CloseToolTip();
        }

        /// <summary>
        /// Uses the pointer position relative to the element with strict bounds, so edges count as
        /// outside. For a 100x20 element, (50,10) is inside, while (0,5) and (100,10) are outside.
        /// </summary>
        static bool IsInsideArea(FrameworkElement element)
        {
            if (element == null) throw new ArgumentNullException("element is NULL");

            var mouse = Mouse.GetPosition(element);
            return (mouse.X > 0 && mouse.Y > 0
                    && mouse.X < element.RenderSize.Width
                    && mouse.Y < element.RenderSize.Height);
        }

        static void CommonValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AttachLinkedTooltipLogic(d);
        }

        /// <summary>
        /// Records the element's type on LinkedToolTip on every call. The binding setup runs once
        /// per element, because an existing binding on InternalToolTip marks the element as already
        /// hooked.
        /// </summary>
        static void AttachLinkedTooltipLogic(DependencyObject dObject)
        {
            var ownerElement = dObject as FrameworkElement;
            if (ownerElement == null) return;

            LinkedToolTip.ElementType = dObject.GetType();

            var bind = BindingOperations.GetBinding(dObject, InternalToolTipProperty);
            if (bind == null)
            {
                var expr = ownerElement.GetBindingExpression(FrameworkElement.ToolTipProperty);
                // The placeholder is set only when the element has neither a ToolTip value nor a
                // ToolTip binding, so a tooltip the author supplied is kept.
                if (ownerElement.ToolTip == null && expr == null)
                    ownerElement.ToolTip = DUMMY_TOOLTIP_NAME;

                BindingOperations.SetBinding(dObject, InternalToolTipProperty,
                    new Binding("ToolTip") { Mode = BindingMode.OneWay, Source = dObject });
            }
        }

        /// <summary>
        /// Returns true only when Content, MediaCaption and MediaLink are all non-empty strings;
        /// the more-info pair does not change the outcome. For example, Content "a" and
        /// MediaCaption "b" with MediaLink null gives false.
        /// </summary>
        static bool IsAllNeededPropsIsSpecified(UIElement element)
        {
            bool result = false;

            if (string.IsNullOrEmpty(GetContent(element) as string)) return false;

            var mediaTooltip = !string.IsNullOrEmpty(GetMediaCaption(element) as string) &&
                               !string.IsNullOrEmpty(GetMediaLink(element) as string);

            var moreInfo = !string.IsNullOrEmpty(GetMoreInfoCaption(element) as string) &&
                           !string.IsNullOrEmpty(GetMoreInfoLink(element) as string);

            if ((mediaTooltip && !moreInfo) || (mediaTooltip && moreInfo))
                result = true;

            return result;
        }

        /// <summary>
        /// Builds a fresh context on each call and replaces the shared one, so values changed after
        /// this point reach the popup only at the next opening.
        /// </summary>
        static void InitDataContext(UIElement element)
        {
            var tooltipDataContext = new ToolTipDataContext();

            tooltipDataContext.Element = element;

            tooltipDataContext.Caption = GetCaption(element) as string;
            tooltipDataContext.Content = GetContent(element) as string;
            tooltipDataContext.MediaCaption = GetMediaCaption(element) as string;
            tooltipDataContext.MediaLink = GetMediaLink(element) as string;
            tooltipDataContext.MoreInfoCaption = GetMoreInfoCaption(element) as string;
            tooltipDataContext.MoreInfoLink = GetMoreInfoLink(element) as string;
            tooltipDataContext.Placement = GetPlacement(element);

            _toolTipDataContext = tooltipDataContext;

            // Runs after the context is stored and may overwrite its captions.
            DevMode(_toolTipDataContext);
        }

        /// <summary>
        /// The data context and target are set before IsOpen, so the popup's bindings have values
        /// on first display. The state becomes Opened, so the next duration tick closes the popup.
        /// </summary>
        static void OpenToolTip()
        {
            LinkedToolTip.Instance.DataContext = _toolTipDataContext;
            LinkedToolTip.Instance.PlacementTarget = _toolTipDataContext.Element;
            LinkedToolTip.Instance.IsOpen = true;
            // CloseCommand passes true, which runs DontAskAgainHandler before closing; link
            // navigation passes false and only closes.
            _toolTipDataContext.CloseToolTipHandler = userInvokedClose =>
            {
                if (userInvokedClose)
                {
                    DontAskAgainHandler();
                }

                CloseToolTip();
            };

            _toolTipState = ToolTipState.Opened;

            // ToolTipDuration, 20 s, counted from opening. Hovering over the popup does not restart
            // it.
            DurationShowTimer.Interval = TimeSpan.FromMilliseconds(CustomToolTipExtension.ToolTipDuration);
            DurationShowTimer.Start();

            MouseOverTimer.Start();
        }

        /// <summary>
        /// Can run when nothing is open. It returns the shared state to BeforeOpen, restores the
        /// opening-delay interval for the next ToolTipOpening, stops both timers and detaches the
        /// close handler from the current context.
        /// </summary>
        static void CloseToolTip()
        {
            LinkedToolTip.Instance.PlacementTarget = null;
            LinkedToolTip.Instance.IsOpen = false;
            LinkedToolTip.Instance.DataContext = null;
            if (_toolTipDataContext != null) _toolTipDataContext.CloseToolTipHandler = null;

            DurationShowTimer.Stop();

            _toolTipState = ToolTipState.BeforeOpen;

            DurationShowTimer.Interval = TimeSpan.FromMilliseconds(CustomToolTipExtension.OpenToolTipDelay);

            MouseOverTimer.Stop();
        }


        /// <summary>
        /// Runs for every UIElement's tooltip. In order, the checks are: pointer position, the
        /// CustomToolTipService switch, the extension switch, completeness of the values, and then
        /// the switch to another element.
        /// </summary>
        static void OnToolTipOpening(object sender, RoutedEventArgs e)
        {
            var ownerElement = sender as FrameworkElement;

            // When the pointer is not strictly inside the sender, any linked popup closes and the
            // standard tooltip is suppressed.
            if (!IsInsideArea(ownerElement))
            {
                CloseToolTip();
                e.Handled = true;
                return;
            }

            // When tooltips are disabled for the element, the handler returns without marking the
            // event handled.
            if (!CustomToolTipService.IsToolTipEnabled(ownerElement)) return;

            // Removing before adding leaves a single subscription even after repeated openings of
            // the same element.
            ownerElement.PreviewMouseLeftButtonUp -= ElementPreviewMouseLeftButtonUp;
            ownerElement.PreviewMouseLeftButtonUp += ElementPreviewMouseLeftButtonUp;

            // Switch off the tooltip extension behaviour
            if (!_extendedTooltipIsEnabled)
            {
                // preventing to default tooltip
                if (ownerElement != null && ownerElement.ToolTip != null &&
                    ownerElement.ToolTip.Equals(DUMMY_TOOLTIP_NAME))
                    e.Handled = true;

                return;
            }

            // With incomplete values the placeholder is suppressed, and a real tooltip is left to
            // WPF.
            if (ownerElement != null && HasLinkedToolTip(ownerElement))
            {
                // Not valid tooltip layout
                if (!IsAllNeededPropsIsSpecified(ownerElement))
                {
                    // Only the placeholder is suppressed; a real ToolTip value on the element
                    // still opens as a normal WPF tooltip.
                    if (DUMMY_TOOLTIP_NAME.Equals(ownerElement.ToolTip)) e.Handled = true;
                    return;
                }

                // Not first element with tooltip
                if (_toolTipDataContext != null &&
                    !ownerElement.Equals(_toolTipDataContext.Element) && LinkedToolTip.Instance.IsOpen)
                    CloseToolTip();

                // The previous element's popup is closed just above, before its context is
                // replaced here.
                InitDataContext(ownerElement);

                // Runs with whatever interval the current state has set. Marking the event handled
                // stops WPF from showing its own tooltip.
                DurationShowTimer.Start();
                e.Handled = true;
            }
        }

        /// <summary>
        /// A left-button release on the owner closes the popup, and the handler removes itself so
        /// one release acts once.
        /// </summary>
        static void ElementPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var ownerElement = sender as FrameworkElement;
            ownerElement.PreviewMouseLeftButtonUp -= ElementPreviewMouseLeftButtonUp;

            CloseToolTip();
        }

        /// <summary>
        /// Closing the standard tooltip also drops the release subscription added in
        /// OnToolTipOpening.
        /// </summary>
        static void OnToolTipClosing(object sender, RoutedEventArgs e)
        {
            var ownerElement = sender as FrameworkElement;
            ownerElement.PreviewMouseLeftButtonUp -= ElementPreviewMouseLeftButtonUp;
        }

        /// <summary>
        /// Reads the six text values and the placement of the element; OnToolTipOpening and
        /// InternalToolTipChanged use the result to decide whether the element is treated as
        /// linked.
        /// </summary>
        static bool HasLinkedToolTip(DependencyObject dObject)
        {
            var tooltipInfo = (GetCaption(dObject) != null) ||
                              (GetContent(dObject) != null) ||
                              (GetMediaCaption(dObject) != null) ||
                              (GetMediaLink(dObject) != null) ||
                              (GetMoreInfoCaption(dObject) != null) ||
                              (GetMoreInfoLink(dObject) != null);

            var tooltipPlacement = GetPlacement(dObject);
            var isCondition = tooltipInfo || (tooltipPlacement != null);

            return isCondition;
        }

        #region Program developer's API

        /// <summary>
        /// Disabling closes any open popup at once; enabling takes effect at the next
        /// ToolTipOpening.
        /// </summary>
        public static void SetExtendedTooltipIsEnabled(bool isEnabled)
        {
            _extendedTooltipIsEnabled = isEnabled;
            if (!isEnabled) CloseToolTip();
        }

        static bool _isDebug;

        /// <summary>
        /// Turning it on removes the popup's width limit and makes DevMode rewrite captions;
        /// turning it off leaves MaxWidth as it is.
        /// </summary>
        public static bool IsDebug
        {
            get { return _isDebug; }
            set
            {
                if (_isDebug == value) return;

                _isDebug = value;

                if (_isDebug)
                    LinkedToolTip.Instance.MaxWidth = Double.PositiveInfinity;
            }
        }

        /// <summary>
        /// Shows link targets in place of captions. The media caption is always replaced, even by
        /// null, while the more-info caption is replaced only when its link is non-empty.
        /// </summary>
        static void DevMode(ToolTipDataContext toolTipDataContext)
        {
            if (!IsDebug) return;

            toolTipDataContext.MediaCaption = toolTipDataContext.MediaLink;
            if (!string.IsNullOrEmpty(toolTipDataContext.MoreInfoLink))
                toolTipDataContext.MoreInfoCaption = toolTipDataContext.MoreInfoLink;
        }

        #region linked tt test

        /// <summary>
        /// Replaces the value of each existing key with the key string itself; missing keys are
        /// skipped. With chapters 1 and lessonsInChapter 2, the keys tried are
        /// "HelpTool.LinkedInfotips.Lesson_01_1.Link" and
        /// "HelpTool.LinkedInfotips.Lesson_01_2.Link".
        /// </summary>
        static void DebugReplacedResources(ResourceDictionary resDict, int chapters, int lessonsInChapter)
        {
            var resTemplate = "HelpTool.LinkedInfotips.Lesson_{0:D2}_{1}.Link";

            for (int i = 1; i <= chapters; i++)
            {
                for (int j = 1; j <= lessonsInChapter; j++)
                {
                    var key = string.Format(resTemplate, i, j);
                    if (resDict.Contains(key)) resDict[key] = key;
                }
            }
        }
        #endregion
        #endregion

        #region Attached property callbacks

        public static void SetCaption(DependencyObject element, object value)
        {
            element.SetValue(CaptionProperty, value);
        }

        public static object GetCaption(DependencyObject element)
        {
            return element.GetValue(CaptionProperty);
        }

        public static void SetContent(DependencyObject element, object value)
        {
            element.SetValue(ContentProperty, value);
        }

        public static object GetContent(DependencyObject element)
        {
            return element.GetValue(ContentProperty);
        }

        public static void SetMediaCaption(DependencyObject element, object value)
        {
            element.SetValue(MediaCaptionProperty, value);
        }

        public static object GetMediaCaption(DependencyObject element)
        {
            return element.GetValue(MediaCaptionProperty);
        }

        public static void SetMediaLink(DependencyObject element, object value)
        {
            element.SetValue(MediaLinkProperty, value);
        }

        public static object GetMediaLink(DependencyObject element)
        {
            return element.GetValue(MediaLinkProperty);
        }

        public static void SetMoreInfoCaption(DependencyObject element, object value)
        {
            element.SetValue(MoreInfoCaptionProperty, value);
        }

        public static object GetMoreInfoCaption(DependencyObject element)
        {
            return element.GetValue(MoreInfoCaptionProperty);
        }

        public static void SetMoreInfoLink(DependencyObject element, object value)
        {
            element.SetValue(MoreInfoLinkProperty, value);
        }

        public static object GetMoreInfoLink(DependencyObject element)
        {
            return element.GetValue(MoreInfoLinkProperty);
        }

        public static void SetPlacement(DependencyObject element, LinkedToolTipPlacement value)
        {
            element.SetValue(PlacementProperty, value);
        }

        /// <summary>
        /// A value that was never set yields the registered default, Right.
        /// </summary>
        public static LinkedToolTipPlacement GetPlacement(DependencyObject element)
        {
            return (LinkedToolTipPlacement)element.GetValue(PlacementProperty);
        }

        /// <summary>
        /// When the bound ToolTip becomes null and ToolTip has no binding of its own, the
        /// placeholder is restored so that ToolTipOpening keeps firing for a linked element.
        /// </summary>
        static void InternalToolTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owningElement = d as FrameworkElement;
            if (owningElement == null) return;

            var bindExpr = owningElement.GetBindingExpression(FrameworkElement.ToolTipProperty);

            if (e.NewValue == null && HasLinkedToolTip(d) && bindExpr == null)
                owningElement.ToolTip = DUMMY_TOOLTIP_NAME;
        }

        public static void SetInternalToolTip(DependencyObject element, object toolTip)
        {
            element.SetValue(InternalToolTipProperty, toolTip);
        }

        public static object GetInternalToolTip(DependencyObject element)
        {
            return element.GetValue(InternalToolTipProperty);
        }

        #endregion
    }
}
