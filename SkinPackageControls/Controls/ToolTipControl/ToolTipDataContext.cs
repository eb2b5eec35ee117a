/*
 * Serves as the view model set as LinkedToolTip's DataContext. It holds the text, links and
 * placement captured from one element, raises a change notification when each of them changes, and
 * exposes commands to close the popup and to open a link. LinkedToolTipEx.OpenToolTip assigns
 * CloseToolTipHandler and CloseToolTip clears it; the close command passes true to it, and link
 * navigation passes false after launching.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Api;

namespace SkinPackage.Controls.ToolTipControl
{
    class ToolTipDataContext : INotifyPropertyChanged
    {
        #region Fields

        readonly ICommand _closeCommand;
        readonly ICommand _gotoLinkCommand;

        string _caption;
        string _content;
        string _mediaCaption;
        string _mediaLink;
        string _moreInfoCaption;
        string _moreInfoLink;
        LinkedToolTipPlacement _placement;

        #endregion

        #region Public API

        /// <summary>
        /// Receives true for a user close and false after a link is followed; it is null outside an
        /// open popup.
        /// </summary>
        internal Action<bool> CloseToolTipHandler { get; set; }

        public ToolTipDataContext()
        {
            // The close command calls the handler without a null check, so it relies on
            // OpenToolTip having set it; link navigation checks for null.
            _closeCommand = new ModelCommand(o => CloseToolTipHandler(true), parameter => true);
            _gotoLinkCommand = new ModelCommand(GoToLinkCommandExecute, parameter => true);
        }

        public ICommand CloseCommand
        {
            get { return _closeCommand; }
        }

        public ICommand GoToLinkCommand
        {
            get { return _gotoLinkCommand; }
        }

        /// <summary>
        /// The parameter is parsed by name into LinkType, so the text "MoreInfoLink" selects the
        /// MoreInfoLink value; text that does not parse does nothing.
        /// </summary>
        void GoToLinkCommandExecute(object parameter)
        {
            LinkType result;
            var linkTypeString = string.Empty;

            bool isParsed = Enum.TryParse(parameter.ToString(), out result);
            if (!isParsed) return;

            switch (result)
            {
                case LinkType.MediaLink:
                    linkTypeString = MediaLink;
                    break;
                case LinkType.MoreInfoLink:
                    linkTypeString = MoreInfoLink;
                    break;
            }

            // A non-empty link closes the popup even when it is not a well-formed absolute URI and
            // so was not launched.
            if (!string.IsNullOrEmpty(linkTypeString))
            {
                try
                {
                    if (Uri.IsWellFormedUriString(linkTypeString, UriKind.Absolute))
                    {
                        var myUriBuilder = new StringBuilder(linkTypeString);
                        // The suffix is always added with "&", so a link ending in "?a=1" becomes
                        // "?a=1&langue_id=4" under a "de" UI culture.
                        myUriBuilder.AppendFormat("&langue_id={0}", CurrentLanguageId);
                        // UseShellExecute hands the URI to the shell, which opens it in the
                        // system's default handler.
                        Process.Start(new ProcessStartInfo(myUriBuilder.ToString()) { UseShellExecute = true });
                    }
                }
                catch (Exception exc)
                {
                    // Any failure from the URI check or the launch propagates, and the popup then
                    // stays open because the close call below is skipped.
                    throw exc;
                }

                if (CloseToolTipHandler != null)
                    CloseToolTipHandler(false);
            }
        }

        /// <summary>
        /// Maps the current thread's UI culture, by its two-letter code, to an id string. Codes not
        /// listed yield "7", for example "en" gives "7" and "fr" gives "1".
        /// </summary>
        string CurrentLanguageId
        {
            get
            {
                var langueId = "7";
                switch (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "de":
                        langueId = "4";
                        break;
                    case "fr":
                        langueId = "1";
                        break;
                    case "nl":
                        langueId = "6";
                        break;
                    case "es":
                        langueId = "5";
                        break;
                    case "it":
                        langueId = "3";
                        break;
                    case "ja":
                        langueId = "9";
                        break;
                }
                return langueId;
            }
        }
        #endregion

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        public string Caption
        {
            get { return _caption; }
            set
            {
                if (_caption != value)
                {
                    _caption = value;
                    OnPropertyChanged("Caption");
                    // IsCaptionVisible is derived from the caption and has no setter, so its
                    // notification is raised here.
                    OnPropertyChanged("IsCaptionVisible");
                }
            }
        }

        public bool IsCaptionVisible
        {
            get { return !string.IsNullOrEmpty(_caption); }
        }

        public string Content
        {
            get { return _content; }
            set
            {
                if (_content != value)
                {
                    _content = value;
                    OnPropertyChanged("Content");
                }
            }
        }

        public string MediaCaption
        {
            get { return _mediaCaption; }
            set
            {
                if (_mediaCaption != value)
                {
                    _mediaCaption = value;
                    OnPropertyChanged("MediaCaption");
                }
            }
        }

        public string MediaLink
        {
            get { return _mediaLink; }
            set
            {
                if (_mediaLink != value)
                {
                    _mediaLink = value;
                    OnPropertyChanged("MediaLink");
                }
            }
        }

        public string MoreInfoCaption
        {
            get { return _moreInfoCaption; }
            set
            {
                if (_moreInfoCaption != value)
                {
                    _moreInfoCaption = value;
                    OnPropertyChanged("MoreInfoCaption");
                }
            }
        }

        public string MoreInfoLink
        {
            get { return _moreInfoLink; }
            set
            {
                if (_moreInfoLink != value)
                {
                    _moreInfoLink = value;
                    OnPropertyChanged("MoreInfoLink");
                }
            }
        }

        public LinkedToolTipPlacement Placement
        {
            get { return _placement; }
            set
            {
                if (_placement != value)
                {
                    _placement = value;
                    OnPropertyChanged("Placement");
                }
            }
        }

        /// <summary>
        /// Raises no notification; InitDataContext sets it once before the context is shown.
        /// </summary>
        public UIElement Element { get; set; }
    }
}
