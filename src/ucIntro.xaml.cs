/*
 * Intro screen control that raises StartClick, passing itself as the source, when the left mouse
 * button goes down on btnStart; nothing is raised while no handler is attached.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SortTheFoobars
{
    public partial class ucIntro : UserControl
    {
        public delegate void StartClickedHandler(object source);
        public event StartClickedHandler StartClick;

        public ucIntro()
        {
            InitializeComponent();
            this.btnStart.MouseLeftButtonDown += new MouseButtonEventHandler(_btnStart_MouseLeftButtonDown);
        }

        void _btnStart_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            if (StartClick != null)
                StartClick(this);
        }
    }
}
