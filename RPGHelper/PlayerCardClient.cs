/*
 * Keeps one player's characteristics, skills, conditions, weapons, armour and turn state, and
 * reports each stat change to the game's event log. The setters store initial values or advances
 * keyed by the row name. LogValue then reads the value back through Value, which maps a skill to
 * its characteristic by the skill's plain name. Armour names are expanded into one piece per
 * covered body part after every add or remove. DataContractSerializer skips constructors, so on a
 * card read from a save Game stays null until GameClient.LoadGame sets it.
 */
using RPGHelper.Game.DTO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace RPGHelperClient
{
    /// <summary>
    /// A player's card, one per player of the game. Everything on it is a data member, so it is
    /// saved with the game.
    /// </summary>
    [DataContract]
    public class PlayerCardClient : INotifyPropertyChanged
    {
        /// <summary>
        /// Value treats a name as a characteristic only if it is in this array, and the card lists
        /// characteristics in this order.
        /// </summary>
        private static readonly string[] CharacteristicNames = { "WS", "BS", "S", "T", "I", "Ag", "Dex", "Int", "WP", "Fel" };

        /// <summary>
        /// Value can resolve a skill only when its plain name is a key here; Skills starts out as
        /// these keys.
        /// </summary>
        private static readonly Dictionary<string, string> SkillCharacteristics = new Dictionary<string, string>
        {
            { "Athletics", "Ag" }, { "Charm", "Fel" }, { "Cool", "WP" }, { "Dodge", "Ag" }, { "Endurance", "T" },
            { "Intimidate", "S" }, { "Melee", "WS" }, { "Perception", "I" }, { "Ranged", "BS" }, { "Stealth", "Ag" },
        };

        /// <summary>
        /// These are offered for choice only: AddCondition takes any name.
        /// </summary>
        private static readonly string[] ConditionNames =
        {
            "Ablaze", "Bleeding", "Blinded", "Broken", "Deafened", "Entangled", "Fatigued", "Poisoned", "Prone",
            "Stunned", "Surprised", "Unconscious",
        };

        /// <summary>
        /// These are offered for choice only: AddWeapon takes any name.
        /// </summary>
        private static readonly string[] WeaponNames = { "Hand Weapon", "Dagger", "Spear", "Shield", "Bow", "Crossbow" };

        /// <summary>
        /// One row per covered body part, so a name with several rows gives several pieces: Leather
        /// Jack covers both arms and the body, giving three pieces.
        /// </summary>
        private static readonly ArmourPieace[] ArmourData =
        {
            new ArmourPieace { Name = "Leather Skullcap", BodyPart = "Head", Points = 1 },
            new ArmourPieace { Name = "Leather Jack", BodyPart = "LeftArm", Points = 1 },
            new ArmourPieace { Name = "Leather Jack", BodyPart = "RightArm", Points = 1 },
            new ArmourPieace { Name = "Leather Jack", BodyPart = "Body", Points = 1 },
            new ArmourPieace { Name = "Leather Leggings", BodyPart = "LeftLeg", Points = 1 },
            new ArmourPieace { Name = "Leather Leggings", BodyPart = "RightLeg", Points = 1 },
            new ArmourPieace { Name = "Mail Coif", BodyPart = "Head", Points = 2 },
            new ArmourPieace { Name = "Mail Shirt", BodyPart = "Body", Points = 2 },
        };

        /// <summary>
        /// Used in every log line and as the actor id that AddAction passes to the game.
        /// </summary>
        [DataMember]
        private string name;

        /// <summary>
        /// Initial values of the characteristics, by name.
        /// </summary>
        [DataMember]
        private Dictionary<string, int> initialValues = new Dictionary<string, int>();

        /// <summary>
        /// Advances of the characteristics and skill rows, by row name.
        /// </summary>
        [DataMember]
        private Dictionary<string, int> advances = new Dictionary<string, int>();

        /// <summary>
        /// Read only by TurnRequestString; it is saved, so a loaded card still shows the button for
        /// the same point in its go.
        /// </summary>
        [DataMember]
        private bool onGo;

        public PlayerCardClient(GameClient game, string name)
        {
            this.Game = game;
            this.name = name;
        }

        /// <summary>
        /// Raised only for TurnRequestString and ArmourPieces.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The game that events and actions go to; set again when a saved game is loaded.
        /// </summary>
        internal GameClient Game { get; set; }

        [DataMember]
        public ObservableCollection<string> Characteristics { get; private set; } = new ObservableCollection<string>(CharacteristicNames);

        [DataMember]
        public ObservableCollection<string> Skills { get; private set; } = new ObservableCollection<string>(SkillCharacteristics.Keys);

        /// <summary>
        /// A name may appear more than once; RemoveCondition takes out the first.
        /// </summary>
        [DataMember]
        public ObservableCollection<Condition> Conditions { get; private set; } = new ObservableCollection<Condition>();

        [DataMember]
        public ObservableCollection<string> Weapons { get; private set; } = new ObservableCollection<string>();

        /// <summary>
        /// The armour names as chosen, duplicates allowed; ArmourPieces is rebuilt from this list.
        /// </summary>
        [DataMember]
        public ObservableCollection<string> Armour { get; private set; } = new ObservableCollection<string>();

        /// <summary>
        /// A new collection after each armour change, as the armour view filters on assignment only.
        /// </summary>
        [DataMember]
        public ObservableCollection<ArmourPieace> ArmourPieces { get; private set; } = new ObservableCollection<ArmourPieace>();

        public IEnumerable<string> AvailableConditions
        {
            get { return ConditionNames; }
        }

        public IEnumerable<string> AvailableWeapons
        {
            get { return WeaponNames; }
        }

        /// <summary>
        /// Distinct lists each armour name once, even though Leather Jack has three rows.
        /// </summary>
        public IEnumerable<string> AvailableArmour
        {
            get { return ArmourData.Select(p => p.Name).Distinct(); }
        }

        /// <summary>
        /// Names the action the turn button offers next, so it reads "End Go" while the player is
        /// on their go.
        /// </summary>
        public string TurnRequestString
        {
            get { return this.onGo ? "End Go" : "Start Go"; }
        }

        /// <summary>
        /// Value reads initial values only for characteristics, so an initial value set under a
        /// skill name never counts.
        /// </summary>
        public void SetStat(object key, int value)
        {
            this.initialValues[(string)key] = value;
            this.LogValue((string)key);
        }

        /// <summary>
        /// Replaces the stored advances rather than adding to them: WS 30 with advances set to 5
        /// logs 35.
        /// </summary>
        public void SetAdvanceStat(object key, int value)
        {
            this.advances[(string)key] = value;
            this.LogValue((string)key);
        }

        /// <summary>
        /// A row with no advances counts as 0, so the first step up stores 1.
        /// </summary>
        public void SetAdvanceStatUp(object key)
        {
            this.SetAdvanceStat(key, ValueOf(this.advances, (string)key) + 1);
        }

        /// <summary>
        /// No lower bound, so advances can go below zero.
        /// </summary>
        public void SetAdvanceStatDown(object key)
        {
            this.SetAdvanceStat(key, ValueOf(this.advances, (string)key) - 1);
        }

        /// <summary>
        /// Renames a skill row "Skill (text)", or back to the plain name for blank text, keeping its
        /// advances; a name the card has already changes nothing.
        /// </summary>
        public void SetAdvanceStatSpecial(object key, string text)
        {
            var stat = (string)key;
            // Only the text before the first " (" is kept: "Melee" with "Basic" gives "Melee
            // (Basic)", and "Melee (Basic)" with " " gives "Melee".
            var special = string.IsNullOrWhiteSpace(text) ? PlainName(stat) : $"{PlainName(stat)} ({text.Trim()})";
            // This also stops a rename to the row's own current name.
            if (this.Skills.Contains(special))
            {
                return;
            }

            // The key must be a current row. The row keeps its position in the list.
            this.Skills[this.Skills.IndexOf(stat)] = special;
            // Reads the advances before removing the old key, so 5 advances under "Melee" become 5
            // under "Melee (Basic)".
            this.advances[special] = ValueOf(this.advances, stat);
            this.advances.Remove(stat);
        }

        /// <summary>
        /// The plain name is checked, so a specialised row such as "Melee (Basic)" does not stop a
        /// plain "Melee" row being added.
        /// </summary>
        public void AddSkill(string skill)
        {
            if (!this.Skills.Contains(PlainName(skill)))
            {
                this.Skills.Add(PlainName(skill));
            }
        }

        public void AddAction(string skill, string description)
        {
            // The skill row name is passed as given, and the game's test resolves it through
            // Value.
            this.Game.AddAction(this.name, skill, description);
        }

        public void AddCondition(string condition)
        {
            this.Conditions.Add(new Condition { Name = condition });
        }

        public void RemoveCondition(string condition)
        {
            // If no condition has this name, FirstOrDefault gives null and nothing is removed.
            this.Conditions.Remove(this.Conditions.FirstOrDefault(c => c.Name == condition));
        }

        /// <summary>
        /// The current state is not checked, so a second start logs again.
        /// </summary>
        public void StartGo()
        {
            this.SetGo(true, "starts");
        }

        public void EndGo()
        {
            this.SetGo(false, "ends");
        }

        public void AddWeapon(string weapon)
        {
            this.Weapons.Add(weapon);
        }

        public void RemoveWeapon(string weapon)
        {
            this.Weapons.Remove(weapon);
        }

        public void AddArmour(string armour)
        {
            this.Armour.Add(armour);
            this.UpdateArmourPieces();
        }

        public void RemoveArmour(string armour)
        {
            this.Armour.Remove(armour);
            // Only the first matching name is removed.
            this.UpdateArmourPieces();
        }

        /// <summary>
        /// A characteristic's value is its initial value plus its advances; a skill's is its
        /// characteristic's value plus the advances of its row, if the card has that row.
        /// </summary>
        internal int Value(string stat)
        {
            if (CharacteristicNames.Contains(stat))
            {
                // A missing initial value or advance counts as 0.
                return ValueOf(this.initialValues, stat) + ValueOf(this.advances, stat);
            }

            // Example: Ag 30 and 5 advances under "Dodge" give 35. For "Melee (Basic)", the
            // characteristic is looked up under "Melee" (WS), but the advances are read under the
            // full row name.
            return this.Value(SkillCharacteristics[PlainName(stat)]) + ValueOf(this.advances, stat);
        }

        private static int ValueOf(Dictionary<string, int> values, string stat)
        {
            return values.TryGetValue(stat, out var value) ? value : 0;
        }

        private static string PlainName(string skill)
        {
            // Example: "Melee (Basic)" gives "Melee"; "Dodge" has no " (" and is returned whole.
            var special = skill.IndexOf(" (");
            return special < 0 ? skill : skill.Substring(0, special);
        }

        private void LogValue(string stat)
        {
            this.Game.Log($"{this.name}: {stat} is {this.Value(stat)}");
        }

        private void SetGo(bool onGo, string verb)
        {
            // Set before the notification, so listeners read the new label.
            this.onGo = onGo;
            this.OnPropertyChanged(nameof(this.TurnRequestString));
            this.Game.Log($"{this.name} {verb} their go");
        }

        private void UpdateArmourPieces()
        {
            // For each armour name in order, this takes every ArmourData row with that name; an
            // unknown name adds no pieces.
            this.ArmourPieces = new ObservableCollection<ArmourPieace>(this.Armour.SelectMany(a => ArmourData.Where(p => p.Name == a)));
            // A new collection followed by a change notice, because the armour view reacts only to
            // assignment.
            this.OnPropertyChanged(nameof(this.ArmourPieces));
        }

        private void OnPropertyChanged(string property)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
