/*
 * Shows one action's inputs in two panels, actor inputs and opponent inputs, and sends the entered
 * values to the GameClient. The constructor stores the game and action first, because
 * CreateControls reads both, and then fills each panel. Every PropertyChanged event from the game
 * rebuilds both panels, and the handler is removed when the window closes. Each submit button
 * sends the valid inputs from its own list and then calls TakeAction for the action.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RPGControls;
using RPGHelper.Game.DTO;
using RPGHelperClient;

namespace SimpleRPGClient
{
    /// <summary>
    /// Interaction logic for ActionWindow.xaml
    /// </summary>
    public partial class ActionWindow : Window
    {
        /// <summary>
        /// Holds the controls now shown in ActorInputs. CreateControls compares each rebuild
        /// against this list by input name.
        /// </summary>
        List<IRPGInput> actorInputControls;
        List<IRPGInput> opponentInputControls;
        GameClient game;
        ActionListItem action;

        public ActionWindow(ActionListItem action, GameClient game)
        {
            InitializeComponent();
            this.ActionDescription.Text = action.Description;
            actorInputControls = new List<IRPGInput>();
            opponentInputControls = new List<IRPGInput>();

            game.PropertyChanged += Game_PropertyChanged;
            // Without this, the game would keep a reference to the closed window and keep
            // rebuilding its panels.
            this.Closed += (s, e) => game.PropertyChanged -= Game_PropertyChanged;

            this.game = game;
            this.action = action;
            // This must run after game and action are assigned, because CreateControls reads both
            // fields.
            CreateControls(ref actorInputControls, ActorInputs, false, this.SendInputs);
            CreateControls(ref opponentInputControls, OpponentInputs, true, this.SendOpInputs);
        }

        private void Game_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CreateControls(ref actorInputControls, ActorInputs, false, this.SendInputs);
            CreateControls(ref opponentInputControls, OpponentInputs, true, this.SendOpInputs);
        }

        /// <summary>
        /// Builds fresh controls from the game's current inputs for this action. It swaps them in
        /// only when the ordered list of input names differs, so values already typed into
        /// unchanged controls survive a refresh. For example, old names [A,B] and new names [A,B]
        /// keep the old controls, while new names [B,A] replace them, since order counts. The list
        /// is passed by ref so that the field itself is replaced.
        /// </summary>
        private void CreateControls(ref List<IRPGInput> oldinputs, System.Windows.Controls.StackPanel panel, bool opponent, System.Windows.Controls.Button sendButton)
        {
            // Inputs whose Opponent flag matches the opponent argument go to this panel; the
            // others go to the other panel.
            var controls = InputControlCreator.GetControls(game.GetActionInputs(this.action.Guid).Where(i => i.Opponent == opponent).ToList());
            var newInputs = controls.Cast<IRPGInput>().ToList();
            if (!oldinputs.Select(ao => ao.InputName).SequenceEqual(newInputs.Select(ao => ao.InputName)))
            {
                panel.Children.Clear();
                foreach (var input in controls)
                {
                    panel.Children.Add(input);
                }

                oldinputs = newInputs;
            }
            // The send button is enabled only while the panel holds at least one control.
            if (panel.Children.Count == 0)
            {
                sendButton.IsEnabled = false;
            }
            else
            {
                sendButton.IsEnabled = true;
            }
        }

        private void Button_ClickSubmitInputs(object sender, RoutedEventArgs e)
        {
            // Each valid input is submitted, then TakeAction runs once per click; invalid inputs are
            // skipped silently.
            foreach (var control in actorInputControls)
            {
                if (control.ValidInput)
                {
                    game.SubmitAction(action.Guid, control.InputName, control.Input);
                }
            }
            game.TakeAction(action.Guid);
        }

        /// <summary>
        /// Works the same way as the actor submit, but for opponent controls. Values go to the same
        /// action Guid, and TakeAction runs even when no input was valid.
        /// </summary>
        private void Button_ClickSubmitOpponenet(object sender, RoutedEventArgs e)
        {
            foreach (var control in opponentInputControls)
            {
                if (control.ValidInput)
                {
                    game.SubmitAction(action.Guid, control.InputName, control.Input);
                }
            }
            game.TakeAction(action.Guid);
        }
    }
}
