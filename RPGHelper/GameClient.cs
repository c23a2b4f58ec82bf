using RPGHelper.Game.DTO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace RPGHelperClient
{
    /// <summary>
    /// The game: its players and their cards, the open actions and the event log. The data members
    /// are what SaveGame writes.
    /// </summary>
    [DataContract]
    public class GameClient : INotifyPropertyChanged
    {
        private const string SaveFileName = "game.xml";
        private const string OpponentInput = "Opponent";
        private const string RollInput = "Roll";
        private const string OpponentRollInput = "Opponent Roll";

        [DataMember]
        private Dictionary<string, PlayerCardClient> cards = new Dictionary<string, PlayerCardClient>();

        [DataMember]
        private Dictionary<Guid, ActionState> actionStates = new Dictionary<Guid, ActionState>();

        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember]
        public ObservableCollection<string> Actors { get; private set; } = new ObservableCollection<string>();

        [DataMember]
        public ObservableCollection<ActionListItem> Actions { get; private set; } = new ObservableCollection<ActionListItem>();

        /// <summary>
        /// The event log, newest last.
        /// </summary>
        [DataMember]
        public ObservableCollection<string> Events { get; private set; } = new ObservableCollection<string>();

        public void AddActor(string name)
        {
            if (!this.cards.ContainsKey(name))
            {
                this.cards[name] = new PlayerCardClient(this, name);
                this.Actors.Add(name);
            }
        }

        /// <summary>
        /// The card the game holds for the player, who is added when the game has none of that name.
        /// </summary>
        public PlayerCardClient GetPlayerCard(string name)
        {
            this.AddActor(name);
            return this.cards[name];
        }

        /// <summary>
        /// The inputs the action still waits for; none for an unknown or finished action.
        /// </summary>
        public List<ActionInput> GetActionInputs(Guid guid)
        {
            return this.actionStates.TryGetValue(guid, out var state) ? new List<ActionInput>(state.Inputs) : new List<ActionInput>();
        }

        /// <summary>
        /// Stores an accepted value and drops its input; a refused value is logged and the input
        /// stays. An accepted opponent joins the actors and is asked for a roll.
        /// </summary>
        public void SubmitAction(Guid guid, string name, object value)
        {
            if (!this.actionStates.TryGetValue(guid, out var state) || !state.Inputs.Any(i => i.Name == name))
            {
                return;
            }

            var item = this.Actions.First(a => a.Guid == guid);
            var accepted = name == OpponentInput
                ? value is string opponent && opponent != item.ActorIds[0] && this.Actors.Contains(opponent)
                : value is int roll && roll >= 1 && roll <= 100;
            if (!accepted)
            {
                this.Log($"Refused {name} {value} for {item.Description}");
                return;
            }

            state.Values[name] = value;
            state.Inputs.RemoveAll(i => i.Name == name);
            if (name == OpponentInput)
            {
                item.ActorIds.Add((string)value);
                state.Inputs.Add(new ActionInput { Name = OpponentRollInput, Opponent = true, Number = true });
            }

            this.OnPropertyChanged(nameof(this.Actions));
        }

        /// <summary>
        /// Resolves the test once the roll is in and, when an opponent is named, the opponent's roll
        /// too: logs the result and removes the action.
        /// </summary>
        public void TakeAction(Guid guid)
        {
            if (!this.actionStates.TryGetValue(guid, out var state)
                || !state.Values.ContainsKey(RollInput)
                || (state.Values.ContainsKey(OpponentInput) && !state.Values.ContainsKey(OpponentRollInput)))
            {
                return;
            }

            var item = this.Actions.First(a => a.Guid == guid);
            var actor = item.ActorIds[0];
            var result = this.Test(actor, state.Skill, (int)state.Values[RollInput], out var actorLevels);
            if (state.Values.TryGetValue(OpponentInput, out var opponent))
            {
                result += "; " + this.Test((string)opponent, state.Skill, (int)state.Values[OpponentRollInput], out var opponentLevels);
                result += actorLevels == opponentLevels ? "; a draw" : $"; {(actorLevels > opponentLevels ? actor : opponent)} wins";
            }

            this.Log(result);
            this.Actions.Remove(item);
            this.actionStates.Remove(guid);
            this.OnPropertyChanged(nameof(this.Actions));
        }

        /// <summary>
        /// Writes the whole game to one file in the folder.
        /// </summary>
        public void SaveGame(string folder)
        {
            using (var stream = File.Create(Path.Combine(folder, SaveFileName)))
            {
                new DataContractSerializer(typeof(GameClient)).WriteObject(stream, this);
            }

            this.Log($"Game saved to {folder}");
        }

        /// <summary>
        /// Replaces the game with the one saved in the folder; a folder with no saved game is logged
        /// and changes nothing.
        /// </summary>
        public void LoadGame(string folder)
        {
            var path = Path.Combine(folder, SaveFileName);
            if (!File.Exists(path))
            {
                this.Log($"No saved game in {folder}");
                return;
            }

            GameClient saved;
            using (var stream = File.OpenRead(path))
            {
                saved = (GameClient)new DataContractSerializer(typeof(GameClient)).ReadObject(stream);
            }

            this.cards = saved.cards;
            this.actionStates = saved.actionStates;
            this.Actors = saved.Actors;
            this.Actions = saved.Actions;
            this.Events = saved.Events;
            foreach (var card in this.cards.Values)
            {
                card.Game = this;
            }

            this.Log($"Game loaded from {folder}");
            this.OnPropertyChanged(string.Empty);
        }

        internal void AddAction(string actor, string skill, string description)
        {
            var item = new ActionListItem
            {
                Guid = Guid.NewGuid(),
                Description = $"{actor}: {skill} - {description}",
                ActorIds = new List<string> { actor },
            };
            this.actionStates[item.Guid] = new ActionState
            {
                Skill = skill,
                Inputs = new List<ActionInput>
                {
                    new ActionInput { Name = OpponentInput },
                    new ActionInput { Name = RollInput, Number = true },
                },
                Values = new Dictionary<string, object>(),
            };
            this.Actions.Add(item);
            this.OnPropertyChanged(nameof(this.Actions));
        }

        internal void Log(string text)
        {
            this.Events.Add(text);
        }

        /// <summary>
        /// A player's test of the skill with the roll: success when the roll is at most the value,
        /// success levels the tens of the value less the tens of the roll.
        /// </summary>
        private string Test(string player, string skill, int roll, out int successLevels)
        {
            var value = this.cards[player].Value(skill);
            successLevels = value / 10 - roll / 10;
            return $"{player} tests {skill} ({value}), rolls {roll}: {(roll <= value ? "success" : "failure")}, SL {successLevels}";
        }

        private void OnPropertyChanged(string property)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// What an open action has besides its list item: the skill tested, the inputs it still
        /// waits for and the values accepted so far.
        /// </summary>
        [DataContract]
        private class ActionState
        {
            [DataMember]
            public string Skill { get; set; }

            [DataMember]
            public List<ActionInput> Inputs { get; set; }

            [DataMember]
            public Dictionary<string, object> Values { get; set; }
        }
    }
}
