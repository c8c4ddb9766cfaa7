using DravoTo.Views;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DravoTo.Models
{
    /// <summary>
    /// キーのUIとキー画像の管理
    /// Keeps the key controls of the on-screen and assign keyboards and the drawn key legends, so
    /// each is made once and handed to every page that shows it.
    /// </summary>
    public class ResourceManager
    {
        /// <summary>
        /// Height of every legend; the keys show their legend image 36 high, so it is not scaled.
        /// </summary>
        private const double KeyImageHeight = 36;

        /// <summary>
        /// Space between the legend text and the edge of its image.
        /// </summary>
        private const double KeyImagePadding = 4;

        private const double FontSize = 11;

        private const double ShortCutFontSize = 9;

        private Dictionary<int, VirtualKey> virtualKeys;

        private Dictionary<int, AssignKey> assignKeys;

        private AssignFnKey assignFnKey;

        private Dictionary<string, ImageSource> keyImages;

        private Dictionary<KeyboardColorType, Brush> textBrushes;

        private Typeface typeface;

        /// <summary>
        /// キーキャッシュの準備
        /// Makes the empty caches of key controls and legends, and the typeface and the text colour
        /// of each key top colour the legends are drawn with.
        /// </summary>
        public void PrepareKeyCache()
        {
            this.virtualKeys = new Dictionary<int, VirtualKey>();
            this.assignKeys = new Dictionary<int, AssignKey>();
            this.keyImages = new Dictionary<string, ImageSource>();

            // White and snow key tops carry dark legends, black key tops light ones.
            this.textBrushes = new Dictionary<KeyboardColorType, Brush>()
            {
                { KeyboardColorType.White, this.CreateBrush(Color.FromRgb(51, 51, 51)) },
                { KeyboardColorType.Snow, this.CreateBrush(Color.FromRgb(51, 51, 51)) },
                { KeyboardColorType.Black, this.CreateBrush(Color.FromRgb(238, 238, 238)) },
            };
            this.typeface = new Typeface(SystemFonts.MessageFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        }

        /// <summary>
        /// 仮想キーの取得
        /// The on-screen key of keyNumber, out of any panel and with the look of a new key, for the
        /// caller to add to children.
        /// </summary>
        public VirtualKey GetVirtualKey(int keyNumber, UIElementCollection children)
        {
            VirtualKey virtualKey;
            if (!this.virtualKeys.TryGetValue(keyNumber, out virtualKey))
            {
                virtualKey = new VirtualKey();
                this.virtualKeys.Add(keyNumber, virtualKey);
            }

            this.Release(virtualKey);
            virtualKey.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Left;
            virtualKey.KeyNumber = keyNumber;
            return virtualKey;
        }

        /// <summary>
        /// アサインキーの取得
        /// The assign key of keyNumber, out of any panel and with the look of a new key, for the
        /// caller to add to children. It takes its usage id from the keymap until the caller sets
        /// UsageId.
        /// </summary>
        public AssignKey GetAssignKey(int keyNumber, UIElementCollection children)
        {
            AssignKey assignKey;
            if (!this.assignKeys.TryGetValue(keyNumber, out assignKey))
            {
                assignKey = new AssignKey();
                this.assignKeys.Add(keyNumber, assignKey);
            }

            this.Release(assignKey);
            assignKey.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Left;
            assignKey.IsShortCut = false;
            assignKey.UsageId = -1;
            assignKey.KeyNumber = keyNumber;
            return assignKey;
        }

        /// <summary>
        /// アサインFnキーの取得
        /// The Fn key of the assign keyboard, out of any panel, for the caller to add to children.
        /// </summary>
        public AssignFnKey GetAssignFnKey(UIElementCollection children)
        {
            if (this.assignFnKey == null)
            {
                this.assignFnKey = new AssignFnKey();
            }

            this.Release(this.assignFnKey);
            return this.assignFnKey;
        }

        /// <summary>
        /// キー画像の取得
        /// The legend of usageId: the key's name for the layout in the text colour of the key top
        /// colour, smaller on shortcut keys, wrapped to two lines within width. A usage id without
        /// a name gets an empty legend. Legends are kept under ToolUtility.GetKeyImagePath.
        /// </summary>
        public ImageSource GetKeyImage(int usageId, KeyboardColorType keyboardColorType, KeyboardLayoutType keyboardLayoutType, double width, bool isShortCut)
        {
            string path = ToolUtility.GetKeyImagePath(usageId, keyboardColorType, keyboardLayoutType, width, isShortCut);
            ImageSource keyImage;
            if (!this.keyImages.TryGetValue(path, out keyImage))
            {
                keyImage = this.DrawKeyImage(this.GetKeyName(usageId, keyboardLayoutType), this.textBrushes[keyboardColorType], width, isShortCut);
                this.keyImages.Add(path, keyImage);
            }

            return keyImage;
        }

        private string GetKeyName(int usageId, KeyboardLayoutType keyboardLayoutType)
        {
            Dictionary<int, string> names = keyboardLayoutType == KeyboardLayoutType.English
                ? ConstDefinition.EnglishShortCutKeyTip
                : ConstDefinition.JapaneseShortCutKeyTip;
            string name;
            if (names.TryGetValue(usageId, out name))
            {
                return name;
            }

            return "";
        }

        private ImageSource DrawKeyImage(string name, Brush brush, double width, bool isShortCut)
        {
            FormattedText text = new FormattedText(name, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                this.typeface, isShortCut ? ShortCutFontSize : FontSize, brush, 1.0);
            // A key whose width is not set (NaN) gets its name on one line.
            if (!double.IsNaN(width))
            {
                text.MaxTextWidth = Math.Max(width - 2 * KeyImagePadding, 1);
            }
            text.MaxLineCount = 2;
            text.Trimming = TextTrimming.CharacterEllipsis;

            DrawingGroup drawing = new DrawingGroup();
            using (DrawingContext context = drawing.Open())
            {
                // The transparent frame gives the image its size: as wide as the text and 36 high.
                context.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, text.Width + 2 * KeyImagePadding, KeyImageHeight));
                context.DrawText(text, new Point(KeyImagePadding, KeyImagePadding));
            }

            DrawingImage keyImage = new DrawingImage(drawing);
            keyImage.Freeze();
            return keyImage;
        }

        private Brush CreateBrush(Color color)
        {
            SolidColorBrush brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// A key still sits in the panel of the page that showed it last, and a control has one
        /// parent, so it is taken out of that panel. The margin and visibility the pages change
        /// are put back to those of a new key.
        /// </summary>
        private void Release(FrameworkElement key)
        {
            Panel parent = key.Parent as Panel;
            if (parent != null)
            {
                parent.Children.Remove(key);
            }

            key.Margin = new Thickness();
            key.Visibility = Visibility.Visible;
        }
    }
}
