/*
 * Tests how a player card computes characteristic and skill values, specialises and adds skill
 * rows, keeps conditions, weapons and armour, and switches its turn. Every setter logs the new
 * value to the game, so most checks read game.Events. Tests that first set a characteristic skip
 * that first event.
 */
using System.Collections.Generic;
using System.Linq;
using RPGHelperClient;

namespace RPGHelper.Tests
{
    public class PlayerCardClientTests
    {
        private readonly GameClient game = new GameClient();
        private readonly PlayerCardClient card;

        public PlayerCardClientTests()
        {
            this.card = this.game.GetPlayerCard("Anna");
        }

        [Fact]
        public void CharacteristicValueIsInitialPlusAdvances()
        {
            // The card lists characteristics in this fixed order.
            Assert.Equal(new[] { "WS", "BS", "S", "T", "I", "Ag", "Dex", "Int", "WP", "Fel" }, this.card.Characteristics);

            this.card.SetStat("WS", 30);
            this.card.SetAdvanceStat("WS", 5);
            this.card.SetAdvanceStatUp("WS");
            this.card.SetAdvanceStatDown("WS");

            // One log per setter: 30, then 30 + 5, then one advance up, then one down.
            Assert.Equal(new[] { "Anna: WS is 30", "Anna: WS is 35", "Anna: WS is 36", "Anna: WS is 35" }, this.game.Events);
        }

        [Fact]
        public void SkillValueIsItsCharacteristicPlusAdvances()
        {
            Assert.Equal(10, this.card.Skills.Count);
            this.card.SetStat("Ag", 30);

            this.card.SetAdvanceStat("Dodge", 5);
            this.card.SetAdvanceStatUp("Dodge");
            this.card.SetAdvanceStatDown("Dodge");

            // Skip(1) drops the Ag log. Dodge builds on Ag, so it is 30 + 5 = 35.
            Assert.Equal(new[] { "Anna: Dodge is 35", "Anna: Dodge is 36", "Anna: Dodge is 35" }, this.game.Events.Skip(1));
        }

        [Fact]
        public void SpecialRenamesTheRowKeepingItsAdvancesAndBlankGoesBack()
        {
            // The row index is kept to check that the rename happens in place.
            var row = this.card.Skills.IndexOf("Melee");
            // This logs "Melee is 5" (WS 0 + 5), which Skip(1) drops.
            this.card.SetAdvanceStat("Melee", 5);

            this.card.SetAdvanceStatSpecial("Melee", "Basic");
            Assert.Equal("Melee (Basic)", this.card.Skills[row]);
            this.card.SetAdvanceStatUp("Melee (Basic)");

            // Blank text renames the row back, keeping its 6 advances.
            this.card.SetAdvanceStatSpecial("Melee (Basic)", " ");
            Assert.Equal("Melee", this.card.Skills[row]);
            this.card.SetAdvanceStatUp("Melee");

            Assert.Equal(new[] { "Anna: Melee (Basic) is 6", "Anna: Melee is 7" }, this.game.Events.Skip(1));
        }

        [Fact]
        public void AddSkillAddsThePlainNameOnlyWhenTheCardHasNone()
        {
            this.card.SetAdvanceStatSpecial("Melee", "Basic");

            // The plain "Melee" row is missing, so it is added at the end; the second call finds
            // it and adds nothing.
            this.card.AddSkill("Melee (Basic)");
            this.card.AddSkill("Melee (Basic)");
            this.card.AddSkill("Dodge");
            // "Melee (Basic)" already exists, so this rename changes nothing.
            this.card.SetAdvanceStatSpecial("Melee", "Basic");

            // Ten starting rows plus the one added "Melee".
            Assert.Equal(11, this.card.Skills.Count);
            Assert.Equal(new[] { "Melee (Basic)", "Melee" }, this.card.Skills.Where(s => s.StartsWith("Melee")));
        }

        [Fact]
        public void RemoveConditionRemovesOneOfThatName()
        {
            Assert.Contains("Prone", this.card.AvailableConditions);
            this.card.AddCondition("Bleeding");
            this.card.AddCondition("Prone");
            this.card.AddCondition("Bleeding");

            // Only the first "Bleeding" is removed; the later one stays.
            this.card.RemoveCondition("Bleeding");

            Assert.Equal(new[] { "Prone", "Bleeding" }, this.card.Conditions.Select(c => c.Name));
        }

        [Fact]
        public void TurnSwitchesBetweenStartAndEndGo()
        {
            var changed = new List<string>();
            this.card.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            Assert.Equal("Start Go", this.card.TurnRequestString);

            this.card.StartGo();
            Assert.Equal("End Go", this.card.TurnRequestString);
            this.card.EndGo();

            Assert.Equal("Start Go", this.card.TurnRequestString);
            // The card notifies only TurnRequestString when the turn changes.
            Assert.Equal(new[] { "TurnRequestString", "TurnRequestString" }, changed);
            Assert.Equal(new[] { "Anna starts their go", "Anna ends their go" }, this.game.Events);
        }

        [Fact]
        public void RemoveWeaponRemovesOne()
        {
            Assert.Contains("Dagger", this.card.AvailableWeapons);
            this.card.AddWeapon("Dagger");
            this.card.AddWeapon("Dagger");

            this.card.RemoveWeapon("Dagger");

            Assert.Equal(new[] { "Dagger" }, this.card.Weapons);
        }

        [Fact]
        public void ArmourAddsAndRemovesItsPiecesInANewCollection()
        {
            var changed = 0;
            this.card.PropertyChanged += (s, e) => changed++;
            Assert.Contains("Leather Jack", this.card.AvailableArmour);
            // Leather Jack gives three pieces: both arms and the body.
            this.card.AddArmour("Leather Jack");
            var pieces = this.card.ArmourPieces;
            this.card.AddArmour("Mail Shirt");

            Assert.NotSame(pieces, this.card.ArmourPieces);
            // Body pieces follow the order in the Armour list: Leather Jack, then Mail Shirt.
            Assert.Equal(new[] { "Leather Jack (1)", "Mail Shirt (2)" }, this.card.ArmourPieces.Where(p => p.BodyPart == "Body").Select(p => p.ToString()));
            Assert.Equal(4, this.card.ArmourPieces.Count);

            this.card.RemoveArmour("Leather Jack");

            Assert.Equal(new[] { "Mail Shirt" }, this.card.Armour);
            Assert.Equal("Body", this.card.ArmourPieces.Single().BodyPart);
            // Each of the three armour changes raises exactly one notification.
            Assert.Equal(3, changed);
        }
    }
}
