/*
 * Level-success screen control that raises ContinueClick, passing itself as the source, when the
 * left mouse button goes down on btnContinue; nothing is raised while no handler is attached.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SortTheFoobars
{
    public partial class ucLevelSuccess : UserControl
    {
        public delegate void ContinueClickedHandler(object source);
        public event ContinueClickedHandler ContinueClick;

        public ucLevelSuccess()
        {
            InitializeComponent();
            this.btnContinue.MouseLeftButtonDown += new MouseButtonEventHandler(_btnContinue_MouseLeftButtonDown);
        }

        void _btnContinue_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            if (ContinueClick != null)
                ContinueClick(this);
        }
    }
}
