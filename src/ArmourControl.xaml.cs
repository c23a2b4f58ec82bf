using RPGHelper.Game.DTO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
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
        /// <summary>
        /// The getter casts to List while the property is registered as ObservableCollection, so
        /// reading a stored value fails unless its runtime type matches both.
        /// </summary>
        public List<ArmourPieace> ArmourItems
        {
            get { return (List<ArmourPieace>)GetValue(ArmourItemsProperty); }
            set { SetValue(ArmourItemsProperty, value); }
        }

        public static readonly DependencyProperty ArmourItemsProperty =
        DependencyProperty.Register("ArmourItems", typeof(ObservableCollection<ArmourPieace>), typeof(ArmourControl));
    }
}
