/*
 * Records a per-product registration as a marker file under the user's local application data
 * folder, and shows a modal registration window to get one. IsRegistered only checks that the
 * product's folder and file exist and never reads the file. Each Register overload returns true at
 * once when the marker already exists. Otherwise it shows RegisterWindow modally and calls
 * SetIsRegistered to write the marker only when the dialog returns true. The static IsVerbose flag
 * is shared by all callers and turns on message boxes for progress and errors.
 */
using System;
using System.Text;
using System.Windows.Media.Animation;
using System.Windows;
using System.IO;
using System.Windows.Interop;

namespace LorriTro
{
    public static class RegisterProduct
    {
        /// <summary>
        /// Shared switch read by SetIsRegistered and the last Register overload; when true they
        /// show message boxes, which block until dismissed.
        /// </summary>
        public static bool IsVerbose = false;
        public static bool IsRegistered(int productID)
        {
            string szRegistrationRoot = Path.Combine(@"LorriTro", productID.ToString());
            string szLocalApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string szRegFolderPath = Path.Combine(szLocalApplicationData, szRegistrationRoot);
            if (Directory.Exists(szRegFolderPath) == false)
            {
                return false;
            }
            string szRegFilePath = Path.Combine(szRegFolderPath, productID.ToString() + ".xml");
            if (File.Exists(szRegFilePath) == false)
            {
                return false;
            }

            // Only the file's presence counts, so even an empty file reports the product as
            // registered.
            return true;
        }
        /// <summary>
        /// Returns true only when this call creates the marker; if the file already exists nothing
        /// is written and the result stays false. Any exception from the directory or file calls is
        /// caught and turned into false.
        /// </summary>
        public static bool SetIsRegistered(int productID, string strUriReg)
        {
            bool bRet = false;
            string szRegistrationRoot = Path.Combine(@"LorriTro", productID.ToString());
            string szLocalApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string szRegFolderPath = Path.Combine(szLocalApplicationData, szRegistrationRoot);
            try
            {
                if (Directory.Exists(szRegFolderPath) == false)
                {
                    Directory.CreateDirectory(szRegFolderPath);
                }
                string szRegFilePath = Path.Combine(szRegFolderPath, productID.ToString() + ".xml");
                if (File.Exists(szRegFilePath) == false)
                {
                    using (FileStream fs = File.Create(szRegFilePath)) 
                    {
                        // The true flag only changes GetPreamble, which is not written, so the
                        // file holds just the UTF-8 bytes of the URI.
                        Byte[] uriBytes = new UTF8Encoding(true).GetBytes(strUriReg);
                        fs.Write(uriBytes, 0, uriBytes.Length);
                    }
                    bRet = true;
                    if (IsVerbose)
                    {
                        MessageBox.Show("Product registered.");
                    }
                }
            }
            catch (Exception ex)
            {
                if (IsVerbose)
                {
                    MessageBox.Show(ex.Message);
                }
                bRet = false;
            }

            return bRet;
        }
        /// <summary>
        /// Uses the default 800x700 size; WindowInteropHelper lets a raw Win32 handle own the WPF
        /// dialog.
        /// </summary>
        public static bool Register(string strUriReg, int productID, IntPtr pParentWnd)
        {
            if(IsRegistered(productID) == true)
            {
                return true;
            }
            RegisterWindow wndReg = new RegisterWindow(strUriReg, productID, 800, 700);
            WindowInteropHelper helper = new WindowInteropHelper(wndReg);
            helper.Owner = pParentWnd;
            // Blocks until the window closes; the value comes from the DialogResult set in
            // RegisterWindow's closing handler.
            bool? bDiagResult = wndReg.ShowDialog();
            // A null or false result means the completion marker was never seen in the page, so no
            // registration file is written.
            if((bDiagResult != null)&&(bDiagResult == true))
            {
                if(SetIsRegistered(productID, strUriReg) == true)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same flow as the handle overload, but the owner is a WPF Window.
        /// </summary>
        public static bool Register(string strUriReg, int productID, Window hwndParent)
        {
            if (IsRegistered(productID) == true)
            {
                return true;
            }
            RegisterWindow wndReg = new RegisterWindow(strUriReg, productID, 800, 700);
            wndReg.Owner = hwndParent;
            bool? bDiagResult = wndReg.ShowDialog();
            if ((bDiagResult != null) && (bDiagResult == true))
            {
                if (SetIsRegistered(productID, strUriReg) == true)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same as the handle overload, with a window size chosen by the caller.
        /// </summary>
        public static bool Register(string strUriReg, int productID, IntPtr pParentWnd, int width, int height)
        {
            if (IsRegistered(productID) == true)
            {
                return true;
            }
            RegisterWindow wndReg = new RegisterWindow(strUriReg, productID, width, height);
            WindowInteropHelper helper = new WindowInteropHelper(wndReg);
            helper.Owner = pParentWnd;
            bool? bDiagResult = wndReg.ShowDialog();
            if ((bDiagResult != null) && (bDiagResult == true))
            {
                if (SetIsRegistered(productID, strUriReg) == true)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The only overload that reports its progress when IsVerbose is set.
        /// </summary>
        public static bool Register(string strUriReg, int productID, Window hwndParent, int width, int height)
        {
            if (IsRegistered(productID) == true)
            {
                if (IsVerbose)
                {
                    MessageBox.Show("Product Already registered.");
                }
                return true;
            }
            if (IsVerbose)
            {
                MessageBox.Show("Creating registration window");
            }
            RegisterWindow wndReg = new RegisterWindow(strUriReg, productID, width, height);
            wndReg.Owner = hwndParent;
            bool? bDiagResult = wndReg.ShowDialog();
            if ((bDiagResult != null) && (bDiagResult == true))
            {
                if (SetIsRegistered(productID, strUriReg) == true)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
