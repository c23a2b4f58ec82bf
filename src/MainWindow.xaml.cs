using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RPGHelper.Game.DTO;
using RPGHelperClient;

namespace SimpleRPGClient
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private GameClient game;
        /// <summary>
        /// Names of the player tabs that are open, in tab order; a name added twice gives two tabs.
        /// </summary>
        private List<string> selectedActors;

        public MainWindow()
        {
            // The game is made before InitializeComponent, as the XAML binds to Game through the self
            // DataContext and this property raises no change notice.
            game = new GameClient();
            InitializeComponent();
            selectedActors = new List<string>();
        }

        public GameClient Game
        {
            get
            {
                return game;
            }

            set
            {
                game = value;
            }
        }

        private void AddPlayer(object sender, RoutedEventArgs e)
        {
            game.AddActor(newPlayername.Text);
            // A newly created player opens a tab straight away.
            this.selectedActors.Add(newPlayername.Text);
            UpdatePlayers();
        }

        private void AddPlayerCardButton(object sender, RoutedEventArgs e)
        {
            var s = sender as Button;
            this.selectedActors.Add(s.DataContext as string);
            UpdatePlayers();
        }

        private void UpdatePlayers()
        {
            // Every tab is rebuilt from scratch, so each Player control is created anew and
            // earlier per-tab text box contents are lost.
            Players.Items.Clear();
            foreach (var name in this.selectedActors)
            {
                var tab = new TabItem()
                {
                    Header = name
                };
                tab.Content = new Player(this.game, name);
                Players.Items.Add(tab);
            }
        }

        private void ActionSelected(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var l = sender as ListView;
            var action = l.SelectedItem as ActionListItem;
            // A double-click with no action selected opens no window.
            if (action == null)
            {
                return;
            }

            var win = new ActionWindow(action, game);
            // The tab of the first actor id is selected when it is open; else no tab is selected.
            var currentPlayer = action.ActorIds.First();
            this.Players.SelectedItem = this.Players.Items.Cast<TabItem>().FirstOrDefault(tb => (tb.Header as string) == currentPlayer);
            // Modal, so the main window stays blocked until the action window closes.
            win.ShowDialog();
        }

        private void Button_ClickSaveGame(object sender, RoutedEventArgs e)
        {
            using (var fbd = new System.Windows.Forms.FolderBrowserDialog())
            {
                // The dialog starts in the process working directory.
                fbd.SelectedPath = Directory.GetCurrentDirectory();
                System.Windows.Forms.DialogResult result = fbd.ShowDialog();

                // Only a confirmed, non-blank folder is passed on; cancel does nothing.
                if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(fbd.SelectedPath))
                {
                    this.Game.SaveGame(fbd.SelectedPath);
                }
            }
        }

        private void Button_ClickLoadGame(object sender, RoutedEventArgs e)
        {
            using (var fbd = new System.Windows.Forms.FolderBrowserDialog())
            {
                fbd.SelectedPath = Directory.GetCurrentDirectory();
                System.Windows.Forms.DialogResult result = fbd.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(fbd.SelectedPath))
                {
                    this.Game.LoadGame(fbd.SelectedPath);
                    // Open tabs are rebuilt, so they show the loaded cards and not the replaced ones.
                    UpdatePlayers();
                }
            }
        }
    }
}
