/*
 * Hosts a WinForms WebBrowser inside a WPF dialog and points it at the registration URI. The page
 * counts as complete when its HTML contains a fixed comment marker. The marker is checked each
 * time a document finishes loading and again when the window closes. The closing handler copies
 * the flag into DialogResult, which ShowDialog hands back to the caller.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Windows.Forms.Integration;


namespace LorriTro
{
    /// <summary>
    /// Interaction logic for LorriTroWindow.xaml
    /// </summary>
    public partial class RegisterWindow : Window
    {
        private System.Windows.Forms.WebBrowser _wb = new System.Windows.Forms.WebBrowser();
        private int _wndWidth = 800;
        private int _wndHeight = 600;
        /// <summary>
        /// Once set to true it never resets, so a later page without the marker does not undo
        /// success.
        /// </summary>
        public bool _registrationSucceeded = false;

        public int WindowWidth
        {
            get { return _wndWidth; }
            set {
                _wndWidth = value;
            }
        }
        public int WindowHeight
        {
            get { return _wndHeight; }
            set
            {
                _wndHeight = value;
            }
        }
        public RegisterWindow(String strUriReg, int productID, int width, int height)
        {
            InitializeComponent();

            WindowsFormsHost host = new WindowsFormsHost();
            host.Child = _wb;
            _container.Children.Add(host);
            _container.ClipToBounds = true;
            _wb.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(_wb_DocumentCompleted);
            // The chained assignment keeps both size properties in step with the real window size,
            // replacing the 800/600 defaults.
            this.Width = _wndWidth = width;
            this.Height=_wndHeight = height;
            // Stops script errors on the loaded page from raising error dialogs.
            _wb.ScriptErrorsSuppressed = true;
            _wb.Navigate(strUriReg);
        }

        private void _wb_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            string documentText = _wb.DocumentText;
            if (documentText != null)
            {
                if (documentText.Contains("<!-- myswregcomp -->") == true)
                {
                    this._registrationSucceeded  = true;
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string documentText = _wb.DocumentText;
            if (documentText != null)
            {
                if (documentText.Contains("<!-- myswregcomp -->") == true)
                {
                    this._registrationSucceeded  = true;
                }
            }
            // Stays false unless the marker was found, so Register then writes no registration
            // file.
            this.DialogResult = this._registrationSucceeded;
        }
    }
}
