/*
 * Shows only the armour pieces for one body part. When ArmourItems is set, a callback filters the
 * new collection by Bodypart and stores the result in BodypartArmourItems. The filter runs only
 * when ArmourItems is replaced. Adding items to the collection or changing Bodypart later leaves
 * the filtered list as it was, so Bodypart needs to be set first.
 */
using RPGHelper.Game.DTO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SimpleRPGClient
{
    /// <summary>
    /// Interaction logic for ArmourPartControl.xaml
    /// </summary>
    public partial class ArmourPartControl : UserControl
    {
        public ArmourPartControl()
        {
            InitializeComponent();
        }
        public ObservableCollection<ArmourPieace> ArmourItems
        {
            get { return (ObservableCollection<ArmourPieace>)GetValue(ArmourItemsProperty); }
            set { SetValue(ArmourItemsProperty, value); }
        }

        public static readonly DependencyProperty ArmourItemsProperty =
            DependencyProperty.Register("ArmourItems", typeof(ObservableCollection<ArmourPieace>), typeof(ArmourPartControl), new FrameworkPropertyMetadata(new PropertyChangedCallback(ArmourItemsChanged)));

        /// <summary>
        /// Runs each time a new ArmourItems value is set and rebuilds the filtered list from it.
        /// </summary>
        private static void ArmourItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var list = e.NewValue as ObservableCollection<ArmourPieace>;

            var control = d as ArmourPartControl;

            // The match is exact, case-sensitive string equality. For example, pieces with
            // BodyPart X, Y, X and a Bodypart of X give a list of two pieces.
            control.BodypartArmourItems = list.Where(i => i.BodyPart == control.Bodypart).ToList();
        }

        /// <summary>
        /// Holds a plain List snapshot taken when ArmourItems was set. A new list is assigned on
        /// each filter rather than changed in place.
        /// </summary>
        public List<ArmourPieace> BodypartArmourItems
        {
            get { return (List<ArmourPieace>)GetValue(BodypartArmourItemsProperty); }
            set { SetValue(BodypartArmourItemsProperty, value); }
        }

        public static readonly DependencyProperty BodypartArmourItemsProperty =
        DependencyProperty.Register("BodypartArmourItems", typeof(List<ArmourPieace>), typeof(ArmourPartControl));


        public string Bodypart
        {
            get { return (string)GetValue(BodypartProperty); }
            set { SetValue(BodypartProperty, value); }
        }

        /// <summary>
        /// Has no change callback, so a new value does not filter again.
        /// </summary>
        public static readonly DependencyProperty BodypartProperty =
        DependencyProperty.Register("Bodypart", typeof(string), typeof(ArmourPartControl));
    }
}
