/*
 * Hosts a bindable ArmourItems collection of armour pieces on a user control, so XAML can set or
 * bind it.
 */
using RPGHelper.Game.DTO;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace SimpleRPGClient
{
    /// <summary>
    /// Interaction logic for ArmourControl.xaml
    /// </summary>
    public partial class ArmourControl : UserControl
    {
        public ArmourControl()
        {
            InitializeComponent();
        }
        public ObservableCollection<ArmourPieace> ArmourItems
        {
            get { return (ObservableCollection<ArmourPieace>)GetValue(ArmourItemsProperty); }
            set { SetValue(ArmourItemsProperty, value); }
        }

        /// <summary>
        /// Registered with no metadata or change callback, so setting ArmourItems only stores the
        /// value.
        /// </summary>
        public static readonly DependencyProperty ArmourItemsProperty =
        DependencyProperty.Register("ArmourItems", typeof(ObservableCollection<ArmourPieace>), typeof(ArmourControl));
    }
}
