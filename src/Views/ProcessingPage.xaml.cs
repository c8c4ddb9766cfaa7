/*
 * Builds the page and, as soon as it exists, starts the storyboard found as "spin" in the
 * ProcessingCircle element's resources.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace DravoTo.Views
{
    public partial class ProcessingPage : UserControl
    {
        public ProcessingPage()
        {
            InitializeComponent();
            //準備中の画像を回転させる
            (this.ProcessingCircle.FindResource("spin") as Storyboard).Begin();
        }
    }
}
