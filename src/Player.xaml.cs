/*
 * Edits one player card taken from the game by name. Each handler reads the item it targets from
 * the sender's DataContext and passes it to a PlayerCardClient method. The two number text boxes
 * commit on LostFocus and reset to "0" when conversion or the call fails. The turn button picks
 * EndGo or StartGo from the card's current TurnRequestString.
 */
using RPGHelper.Game.DTO;
using RPGHelperClient;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SimpleRPGClient
{
    /// <summary>
    /// Interaction logic for Player.xaml
    /// </summary>
    public partial class Player : UserControl
    {
        public PlayerCardClient Actor { get; set; }
        public string ActionDescription { get; set; }

        public Player(GameClient game, string playerName)
        {
            // The card is fetched before InitializeComponent, so Actor already holds it when the
            // XAML loads.
            this.Actor = game.GetPlayerCard(playerName);
            InitializeComponent();
        }

        /// <summary>
        /// Any exception from conversion or SetStat resets the box to "0". For example, "abc"
        /// throws FormatException and "99999999999" throws OverflowException. The reset itself does
        /// not call SetStat.
        /// </summary>
        private void IntialPop_LostFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            try
            {
                // The stat is identified by the text box's DataContext object, passed through as
                // it is.
                this.Actor.SetStat(tb.DataContext, Convert.ToInt32(tb.Text));
            }
            catch
            {
                tb.Text = "0";
            }
        }
        private void AdvancePop_LostFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            try
            {
                // Same pattern as the initial stat, but for the advance value.
                this.Actor.SetAdvanceStat(tb.DataContext, Convert.ToInt32(tb.Text));
            }
            catch
            {
                tb.Text = "0";
            }
        }

        private void CharAdvanceUp(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            this.Actor.SetAdvanceStatUp(b.DataContext);
        }
        private void CharAdvanceDown(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            this.Actor.SetAdvanceStatDown(b.DataContext);
        }

        private void AddSkill(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            this.Actor.AddSkill(b.DataContext as string);
        }

        private void AddAction(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            // ActionDescription is a plain property and is passed as it stands, so it is null
            // until something sets it.
            this.Actor.AddAction(b.DataContext as string, this.ActionDescription);
        }
        private void AddCondition(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            this.Actor.AddCondition(b.DataContext as string);
        }
        private void RemoveCondition(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            // Here the DataContext is a Condition object and is removed by its Name, while the add
            // handlers pass a string.
            var condition = b.DataContext as RPGHelper.Game.DTO.Condition;
            this.Actor.RemoveCondition(condition.Name);
        }

        private void SetSpecialContent(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            // The text comes from a sibling TextBox named SpecialSetter in the button's
            // StackPanel. First throws if there is no such box.
            var specialText = (b.Parent as StackPanel)
                .Children
                .OfType<TextBox>()
                .First(tb => tb.Name == "SpecialSetter")
                .Text;
            this.Actor.SetAdvanceStatSpecial(b.DataContext, specialText);
        }

        private void AddWeaponButton(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            var weapon = b.DataContext as string;
            Actor.AddWeapon(weapon);
        }
        private void RemoveWeaponButton(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            var weapon = b.DataContext as string;
            Actor.RemoveWeapon(weapon);
        }
        private void AddArmourButton(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            var armour = b.DataContext as string;
            Actor.AddArmour(armour);
        }
        private void RemoveArmourButton(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            var armour = b.DataContext as string;
            Actor.RemoveArmour(armour);
        }
        private void TurnToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Exact match on the label text. Any other value, including null, starts a turn.
            if (this.Actor.TurnRequestString == "End Go")
            {
                this.Actor.EndGo();
            }
            else
            {
                this.Actor.StartGo();
            }
        }
    }
}
