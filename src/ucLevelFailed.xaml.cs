/*
 * Level-failed screen control that raises RetryClick, passing itself as the source, when the left
 * mouse button goes down on btnRetry; nothing is raised while no handler is attached.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SortTheFoobars
{
    public partial class ucLevelFailed : UserControl
    {
        public delegate void RetryClickedHandler(object source);
        public event RetryClickedHandler RetryClick;

        public ucLevelFailed()
        {
            InitializeComponent();
            this.btnRetry.MouseLeftButtonDown += new MouseButtonEventHandler(_btnRetry_MouseLeftButtonDown);
        }

        void _btnRetry_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            if(RetryClick != null)
                RetryClick(this);
        }
    }
}
