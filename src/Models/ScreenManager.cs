/*
 * Reports display scale factors and primary screen sizes. The scale factor is found in three ways:
 * GDI+ Graphics on one window's handle, GDI+ Graphics on the desktop, or WPF's device transform
 * for the main window. Each result is relative to the 96 DPI baseline. The scaled size methods
 * multiply the primary screen size from SystemParameters, given in device-independent units, by
 * the main window's ratio.
 */
using System;
using System.Windows;
using Graphics = System.Drawing.Graphics;
using System.Windows.Media;
using System.Windows.Interop;

namespace DravoTo.Models
{
    public class ScreenManager
    {
        /// <summary>
        /// 特定のwindowの倍率
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public double GetDpiRatio(Window window)
        {
            using (Graphics g = Graphics.FromHwnd(new WindowInteropHelper(window).Handle))
            {
                // At 144 DPI this gives 1.5, and at 96 DPI it gives 1.0.
                return g.DpiX / 96f; //DpiXは横方向
            }
        }

        public double GetDpi()
        {
            // FromVisual returns null while the main window has no presentation source, for
            // example before it is shown, and the method then returns 1.0.
            var source = PresentationSource.FromVisual(Application.Current.MainWindow);

            double dpiX = 1.0;
            double dpiY = 1.0;
            if (source != null)
            {
                // M11 of the device transform is the horizontal scale factor and is already
                // relative to 96 DPI.
                dpiX = source.CompositionTarget.TransformToDevice.M11;
                dpiY = source.CompositionTarget.TransformToDevice.M22;
            }
            return dpiX;
        }

        /// <summary>
        /// mainwindowの倍率
        /// </summary>
        /// <returns></returns>
        public double GetDpiRatio()
        {
            return GetDpiRatio(Application.Current.MainWindow);
        }

        public double GetDpiByGraphics()
        {
            double dpiY;
            // IntPtr.Zero gives a Graphics object for the whole screen instead of for one window.
            using (Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                dpiY = g.DpiY;
            }
            dpiY = dpiY / 96d;
            return dpiY;
        }
    /// <summary>
    /// 倍率を適応したwindowの高さを取得
    /// </summary>
    /// <returns></returns>
    public double GetScreenHeight()
        {
            // For example, a primary screen height of 720 at a ratio of 1.5 gives 1080 device
            // pixels.
            return SystemParameters.PrimaryScreenHeight * GetDpiRatio();
        }
        /// <summary>
        /// 実際の高さの取得
        /// </summary>
        /// <returns></returns>
        public double GetScreenActualHeight()
        {
            return System.Windows.SystemParameters.PrimaryScreenHeight;
        }

        /// <summary>
        /// 倍率を適応したwindowの幅を取得
        /// </summary>
        /// <returns></returns>
        public double GetScreenWidth()
        {
            return SystemParameters.PrimaryScreenWidth * GetDpiRatio();
        }
        /// <summary>
        /// 実際の幅の取得
        /// </summary>
        /// <returns></returns>
        public double GetScreenActualWidth()
        {
            return System.Windows.SystemParameters.PrimaryScreenWidth;
        }
    }
}
